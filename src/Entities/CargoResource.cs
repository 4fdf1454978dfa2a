/*
 * A resource drop of one resource type and a count, decoded by Set and lootable only while the
 * ship still has room for that resource.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	public class CargoResource : CargoEntity {
		private ResourceType _resource;
		private int _count;

		public override EntityType Type => EntityType.CARGO_RESOURCE;
		public override string Title => _count + " " + _resource.Name();
		public override string SubTitle => "";

		public ResourceType Resource => _resource;

		public int Count => _count;

		public CargoResource(IGameState state, int id) : base(state, id) {}

		protected internal override void Set(IByteBuffer input) {
			// The type comes from one byte cast to ResourceType, then the count from a short.
			_resource = (ResourceType) input.Get();
			_count = input.GetShort();
		}

		public override void AppendName(System.Text.StringBuilder sb, bool markup) {
			if (markup)
				sb.Append(Relation.GetMarkup());
			sb.Append(_resource.Name());
			sb.Append(" x");
			sb.Append(_count);
			if (markup)
				sb.Append("[-]");
		}

		public override bool CanLoot(Ship ship) {
			if (_count <= 0 || _resource == ResourceType.NULL)
				return false;

			// Room means the held amount is below capacity: holding 40 of 50 allows looting, 50 of
			// 50 does not.
			return ship.GetResourceCount(_resource) < ship.ResourceCapacity;
		}
	}
}
