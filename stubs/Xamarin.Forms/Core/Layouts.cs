// Stand-in for Xamarin.Forms (no registry serves it here): the layouts the app's pages use. Nothing is measured:
// the layouts hold their children and the attached values (Grid.Row, AbsoluteLayout.LayoutBounds, ...).
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = CreateChildren();
        }

        public IList<T> Children { get; }

        public override IEnumerable<Element> LogicalChildren => Children;

        internal virtual ElementCollection<T> CreateChildren() => new ElementCollection<T>(this);
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        View content;

        public View Content
        {
            get { return content; }
            set { content = Adopt(value); }
        }

        public override IEnumerable<Element> LogicalChildren => new Element[] { content };
    }

    public class ScrollView : ContentView
    {
        public ScrollOrientation Orientation { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    /// <summary>
    /// In this stub, Frame's Padding keeps the empty default Thickness. In Xamarin.Forms, a Frame
    /// starts with a padding of 20.
    /// </summary>
    public class Frame : ContentView
    {
        public Color BorderColor { get; set; } = Color.Default;
        public bool HasShadow { get; set; } = true;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public class Grid : Layout<View>
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; } = 6;

        public new GridChildren Children => (GridChildren)base.Children;

        internal override ElementCollection<View> CreateChildren() => new GridChildren(this);

        /// <summary>
        /// This stub stores any number given. Xamarin.Forms instead rejects a Grid.Row or
        /// Grid.Column below 0, and a Grid.ColumnSpan below 1, with an ArgumentException.
        /// </summary>
        public static void SetRow(BindableObject view, int value) => view.SetAttached("Grid.Row", value);
        public static void SetColumn(BindableObject view, int value) => view.SetAttached("Grid.Column", value);
        public static void SetColumnSpan(BindableObject view, int value) => view.SetAttached("Grid.ColumnSpan", value);

        public class GridChildren : ElementCollection<View>
        {
            public GridChildren(Grid grid) : base(grid)
            {
            }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }
    }

    [System.Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0,
        XProportional = 1,
        YProportional = 2,
        WidthProportional = 4,
        HeightProportional = 8,
        PositionProportional = 3,
        SizeProportional = 12,
        All = 15
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static void SetLayoutBounds(BindableObject view, Rectangle value) => view.SetAttached("AbsoluteLayout.LayoutBounds", value);
        public static void SetLayoutFlags(BindableObject view, AbsoluteLayoutFlags value) => view.SetAttached("AbsoluteLayout.LayoutFlags", value);
    }
}
