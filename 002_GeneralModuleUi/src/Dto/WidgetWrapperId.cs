/*
 * Identifies a widget placed on a dashboard. Equality needs the same dashboard id and a WidgetId
 * equal by WidgetId's own rules. ParentScrollingDisabled plays no part in Equals or GetHashCode.
 */
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Dto {
    public class WidgetWrapperId : AbstractCopy<WidgetWrapperId> {
        public long DashboardId { get; }

        public WidgetId WidgetId { get; }

        public bool ParentScrollingDisabled { get; }

        public WidgetWrapperId(long dashboardId, WidgetId widgetId, bool parentScrollingDisabled) {
            DashboardId = dashboardId;
            WidgetId = widgetId;
            ParentScrollingDisabled = parentScrollingDisabled;
        }

        protected bool Equals(WidgetWrapperId other) {
            return DashboardId == other.DashboardId && Equals(WidgetId, other.WidgetId);
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((WidgetWrapperId)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Example: dashboard 2 with a null widget id gives 2 * 397 ^ 0 = 794; larger
                // products wrap instead of throwing.
                return (DashboardId.GetHashCode() * 397) ^ (WidgetId != null ? WidgetId.GetHashCode() : 0);
            }
        }
    }
}
