using System.Collections.Generic;
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Dtos;
using Xunit;

namespace BelnoVia.Tests.GeneralModuleUi
{
    public class WidgetIdTests
    {
        /// <summary>
        /// Widgets differ only by their own id and name; the board and lens ids are the same for
        /// all.
        /// </summary>
        private static WidgetId Widget(long id, string name) =>
            new WidgetId(new EntityId(id, name), new EntityId(1, "board"), new EntityId(2, "lens"), null);

        [Fact]
        public void RenamedWidgetIdsStayTheSameDictionaryKey()
        {
            var widgets = new Dictionary<WidgetId, string> {{Widget(3001, "Widget"), "view"}};
            var wrappers = new Dictionary<WidgetWrapperId, string> {{new WidgetWrapperId(7, Widget(3001, "Widget"), false), "wrapper"}};

            // The name is not part of the key, and neither is the wrapper's bool; a different id
            // (3002) or wrapper number (8) is.
            Assert.Equal("view", widgets[Widget(3001, "Renamed")]);
            Assert.Equal("wrapper", wrappers[new WidgetWrapperId(7, Widget(3001, "Renamed"), true)]);
            Assert.False(widgets.ContainsKey(Widget(3002, "Widget")));
            Assert.False(wrappers.ContainsKey(new WidgetWrapperId(8, Widget(3001, "Widget"), false)));
        }
    }
}
