/*
 * A template selector that ignores the item and the container and always returns the one
 * DataTemplate, created in the constructor, which builds a ViewCarroLorneren.
 */
using MiveVio.Core.DTOs;
using MiveVio.Views;
using Xamarin.Forms;

namespace MiveVio.Widgets
{
    public class CarouselTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TemplateCarro;
        public CarouselTemplateSelector()
        {
            TemplateCarro = new DataTemplate(typeof(ViewCarroLorneren));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return TemplateCarro;
        }
    }
}
