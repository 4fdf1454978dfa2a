/*
 * Describes one combat action between two entities for the client's event log. The constructor
 * stores a source, a target, an amount and an AttackEventType, and the three overrides turn that
 * kind into a log line, a filter decision and a sound. AppendText reads the shared IGameState from
 * the base class to add remaining buyable counts when the player's own ship is involved. The
 * amount is damage for most kinds, healing for REPAIR and seconds for STUN.
 */
using System.Text;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class AttackEventArgs : GameEventArgs {

    private readonly Entity _source;
    private readonly Entity _target;
    private readonly int _damage;
    private readonly AttackEventType _attackType;

    public override GameEventType EventType {
      get { return GameEventType.Attack; }
    }

    public Entity Source {
      get { return _source; }
    }

    public Entity Target {
      get { return _target; }
    }

    public int Damage {
      get { return _damage; }
    }

    public AttackEventType AttackType {
      get { return _attackType; }
    }

    /// <summary>
    /// Arguments are stored as given with no checks, yet AppendText and IsVisible dereference both
    /// source and target.
    /// </summary>
    public AttackEventArgs(IGameState state, Entity source, Entity target, int damage, AttackEventType attackType) : base(state) {
      _source     = source;
      _target     = target;
      _damage     = damage;
      _attackType = attackType;
    }

    /// <summary>
    /// Each kind builds its own sentence from the two names and the amount, and a kind not listed
    /// appends nothing. The amount uses the "#,#" format, so 12345 prints as 12,345 under a
    /// comma-grouping culture and 0 prints as an empty string.
    /// </summary>
    public override void AppendText(StringBuilder sb) {
      switch (_attackType) {
        case AttackEventType.MISS:
          _source.AppendName(sb, true);
          sb.Append(" MISSES ");
          _target.AppendName(sb, true);
          sb.Append("!");
          // The Tactics count is added only when the player's own ship was the one missed and the
          // count is positive and not suspended, e.g. " (1,200 Tactics remaining)".
          if (_target == State.MyShip && State.Buyables.Tactics > 0 && !State.Buyables.SuspendTactics) {
            sb.Append(" (");
            sb.Append(State.Buyables.Tactics.ToString("#,0"));
            sb.Append(" Tactics remaining)");
          }
          break;
        case AttackEventType.GRAZE:
          _source.AppendName(sb, true);
          sb.Append(" GRAZES ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          break;
        case AttackEventType.HIT:
          _source.AppendName(sb, true);
          sb.Append(" attacks ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          break;
        case AttackEventType.CRITICAL:
          _source.AppendName(sb, true);
          sb.Append(" CRITICALS ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          // Mirrors the MISS case but checks the source, so Super Charge is reported only on the
          // player's own critical hits.
          if (_source == State.MyShip && State.Buyables.SuperCharge > 0 && !State.Buyables.SuspendSuperCharge) {
            sb.Append(" (");
            sb.Append(State.Buyables.SuperCharge.ToString("#,0"));
            sb.Append(" Super Charge remaining)");
          }
          break;
        case AttackEventType.SPLASH:
          _source.AppendName(sb, true);
          sb.Append(" SPLASHES ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          break;
        case AttackEventType.REPAIR:
          _source.AppendName(sb, true);
          sb.Append(" REPAIRS ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append("!");
          break;
        // STUN puts the target's name first and reads the amount as seconds.
        case AttackEventType.STUN:
          _target.AppendName(sb, true);
          sb.Append(" was STUNNED by ");
          _source.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" seconds!");
          break;
        case AttackEventType.COLLIDE:
          _source.AppendName(sb, true);
          sb.Append(" and ");
          _target.AppendName(sb, true);
          sb.Append(" COLLIDE for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          break;
        // DEFLECT places the amount before the target name.
        case AttackEventType.DEFLECT:
          _source.AppendName(sb, true);
          sb.Append(" DEFLECTS ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage to ");
          _target.AppendName(sb, true);
          sb.Append("!");
          break;
        case AttackEventType.RAM:
          _source.AppendName(sb, true);
          sb.Append(" RAMS ");
          _target.AppendName(sb, true);
          sb.Append(" for ");
          sb.Append(_damage.ToString("#,#"));
          sb.Append(" damage!");
          break;
        case AttackEventType.GRAPPLE:
          _source.AppendName(sb, true);
          sb.Append(" GRAPPLES ");
          _target.AppendName(sb, true);
          sb.Append("!");
          break;
        case AttackEventType.DEGRAPPLE:
          _source.AppendName(sb, true);
          sb.Append(" DE-GRAPPLES ");
          _target.AppendName(sb, true);
          sb.Append("!");
          break;
      }
    }

    /// <summary>
    /// Two checks must both pass: at least one of the two entities passes the unit filter, and the
    /// entry for this attack kind accepts the relation of the source or the target. For example, an
    /// enemy hitting the player's ship shows if the HIT entry allows either the enemy's relation or
    /// the player's own.
    /// </summary>
    public override bool IsVisible(GameEventsFilter filter) {
      if (!filter.Combat.Units.IsVisible(_source) && !filter.Combat.Units.IsVisible(_target)) return false;
      RelationFilter attack = filter.Combat.Attacks[AttackType];
      return attack[_source.Relation] || attack[_target.Relation];
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      // The negated greater-than returns no sound for a combat volume at or near zero. SPLASH,
      // COLLIDE, DEFLECT and RAM are not matched below and also return null.
      if (!(systemSettings.CombatSound > 0.0000001F)) return null;
      switch (_attackType) {
        case AttackEventType.MISS:
        case AttackEventType.GRAZE:
        case AttackEventType.HIT:
        case AttackEventType.CRITICAL:
          return SoundHelper.GetAttackSound(_source);
        case AttackEventType.STUN:
          return new EventSoundEffect(SoundEffectType.stun, 1.0F);
        case AttackEventType.GRAPPLE:
          return new EventSoundEffect(SoundEffectType.grapple);
        case AttackEventType.REPAIR:
          return SoundHelper.GetRepairSound(_source);
        case AttackEventType.DEGRAPPLE:
          return new EventSoundEffect(SoundEffectType.degrapple, 1.0F);
      }
      return null;
    }
  }
}
