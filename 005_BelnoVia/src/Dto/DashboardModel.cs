/*
 * Holds one dashboard's widget wrapper view models, header text, numeric id, width and height, all
 * set by the constructor and all settable afterwards. The widget collection is kept by reference,
 * so changes made through the caller's reference show here too.
 */
using System.Collections.ObjectModel;
using BelnoVia.Mvvm.ViewModel;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Dto
{
    public class DashboardModel : AbstractCopy<DashboardModel>
    {
        public ObservableCollection<WidgetWrapperViewModel> WidgetsList { get; set; }
        
        public string Header { get; set; }

        public long Id { get; set; }
        
        public double Width { get; set; }
        
        public double Height { get; set; }

        public DashboardModel(
            ObservableCollection<WidgetWrapperViewModel> widgetsList,
            string header,
            long id,
            double width,
            double height)
        {
            WidgetsList = widgetsList;
            Header = header;
            Id = id;
            Width = width;
            Height = height;
        }
    }
}
