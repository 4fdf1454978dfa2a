/*
 * Announces a newly set or cleared travel course, taking the last sector in the list as the
 * destination and the list length as the jump count; it shows under the course-status flag and has
 * no sound.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class CourseSetEventArgs : GameEventArgs {

    private readonly List<Sector> _course;

    public override GameEventType EventType {
      get { return GameEventType.CourseSet; }
    }

    public IEnumerable<Sector> Course {
      get { return _course; }
    }

    public CourseSetEventArgs(IGameState state, List<Sector> course) : base(state) {
      _course = course;
    }

    public override void AppendText(StringBuilder sb) {
      // An empty list has no last sector and prints "Course Cleared"; a course of 3 sectors prints
      // "(3 Jumps)", and a course of exactly one uses the singular form.
      Sector dest = _course.LastOrDefault();
      if (dest != null) {
        sb.Append("New Course Set: ");
        dest.AppendName(sb);
        if (_course.Count != 1) {
          sb.Append(" (");
          sb.Append(_course.Count);
          sb.Append(" Jumps)");
        } else sb.Append(" (1 Jump)");
      } else sb.Append("Course Cleared");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      return filter.Misc.CourseStatus;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
