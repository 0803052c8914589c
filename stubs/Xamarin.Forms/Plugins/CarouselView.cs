// Stand-in for CarouselView.FormsPlugin (no registry serves it here): shows the view of the item at Position, made from
// the template with the item as BindingContext and the carousel as Parent; PositionSelected fires when it is shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation { Horizontal, Vertical }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class CarouselViewControl : View
    {
        int position;
        bool rendered;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public CarouselViewOrientation Orientation { get; set; }
        public bool AnimateTransition { get; set; } = true;
        public View CurrentView { get; private set; }

        public int Position
        {
            get { return position; }
            set
            {
                if (value == position)
                    return;
                position = value;
                if (rendered)
                    Show();
            }
        }

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public override IEnumerable<Element> LogicalChildren => new Element[] { CurrentView };

        internal override void OnRendered()
        {
            if (rendered)
                return;
            rendered = true;
            Show();
        }

        void Show()
        {
            var item = ItemsSource.Cast<object>().ElementAt(position);
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var view = (View)template.CreateContent();
            view.BindingContext = item;
            CurrentView = Adopt(view);
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = position });
        }
    }
}
