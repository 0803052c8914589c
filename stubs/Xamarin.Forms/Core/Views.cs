// Stand-in for Xamarin.Forms (no registry serves it here): the visual elements and controls the app's pages use.
// There is no renderer: properties hold their values, and the events fire when a value changes, as in Xamarin.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface IAnimatable
    {
    }

    public interface IGestureRecognizer
    {
    }

    public class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public event EventHandler Tapped;

        public void SendTapped(object sender)
        {
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class VisualElement : Element, IAnimatable
    {
        static VisualElement focused;
        ResourceDictionary resources;
        Style style;

        /// <summary>
        /// Plain properties here, so setting them raises no PropertyChanged, unlike the bindable
        /// properties of Xamarin.Forms.
        /// </summary>
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public double Scale { get; set; } = 1;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public double HeightRequest { get; set; } = -1;
        public double WidthRequest { get; set; } = -1;
        /// <summary>
        /// Settable here and left at -1, since no layout pass runs; in Xamarin.Forms only layout
        /// sets Width and Height.
        /// </summary>
        public double Width { get; set; } = -1;
        public double Height { get; set; } = -1;
        public Color BackgroundColor { get; set; } = Color.Default;
        public IList<Effect> Effects { get; } = new List<Effect>();
        public bool IsFocused => focused == this;

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        public Style Style
        {
            get { return style; }
            set
            {
                style = value;
                value?.Apply(this);
            }
        }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Always returns true here, even for a hidden or disabled element; Xamarin.Forms returns
        /// false when focus cannot be set.
        /// </summary>
        public bool Focus()
        {
            if (focused != this)
            {
                focused?.Unfocus();
                focused = this;
                Focused?.Invoke(this, new FocusEventArgs(this, true));
            }
            return true;
        }

        public void Unfocus()
        {
            if (focused != this)
                return;
            focused = null;
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        /// <summary>
        /// Empty here; in Xamarin.Forms this pair groups property changes into one batch.
        /// </summary>
        public void BatchBegin()
        {
        }

        public void BatchCommit()
        {
        }
    }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    [ContentProperty("Text")]
    public class Label : View
    {
        public string Text { get; set; }
        public FormattedString FormattedText { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
    }

    [ContentProperty("Spans")]
    public class FormattedString
    {
        public IList<Span> Spans { get; } = new List<Span>();

        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
    }

    public class Span : Element
    {
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public FontAttributes FontAttributes { get; set; }
        public TextDecorations TextDecorations { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public class Button : View
    {
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;

        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (IsEnabled)
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InputView : View
    {
        string text;

        public string Text
        {
            get { return text; }
            set
            {
                var old = text;
                if (old == value)
                    return;
                text = value;
                TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }

        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public string Placeholder { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public TextAlignment HorizontalTextAlignment { get; set; }
    }

    public class Editor : InputView
    {
    }

    public class Picker : View
    {
        int selectedIndex = -1;
        IList itemsSource;

        public string Title { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public IList<string> Items { get; } = new List<string>();

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Items.Clear();
                foreach (var item in value ?? new object[0])
                    Items.Add(item?.ToString());
                SelectedIndex = -1;
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                value = Math.Max(-1, Math.Min(value, Items.Count - 1));
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object SelectedItem
        {
            get
            {
                if (selectedIndex < 0)
                    return null;
                return itemsSource != null ? itemsSource[selectedIndex] : Items[selectedIndex];
            }
            set { SelectedIndex = itemsSource != null ? itemsSource.IndexOf(value) : Items.IndexOf(value as string); }
        }

        public event EventHandler SelectedIndexChanged;
    }

    public class Switch : View
    {
        bool isToggled;

        public bool IsToggled
        {
            get { return isToggled; }
            set
            {
                if (value == isToggled)
                    return;
                isToggled = value;
                Toggled?.Invoke(this, new ToggledEventArgs(value));
            }
        }

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class Slider : View
    {
        double minimum;
        double maximum = 1;
        double value;

        public double Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                Value = this.value;
            }
        }

        public double Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                Value = this.value;
            }
        }

        public double Value
        {
            get { return value; }
            set
            {
                var old = this.value;
                value = Math.Max(minimum, Math.Min(maximum, value));
                if (value == old)
                    return;
                this.value = value;
                ValueChanged?.Invoke(this, new ValueChangedEventArgs(old, value));
            }
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
        public bool IsOpaque { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
        public Color Color { get; set; } = Color.Default;
    }

    public class WebView : View
    {
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Sets the end value at once and ignores length and easing. The result is true, which in
        /// Xamarin.Forms marks a canceled animation, not a finished one.
        /// </summary>
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }
    }

    public static class AnimationExtensions
    {
        /// <summary>
        /// Calls callback once with end and finished once with end and false, and ignores start,
        /// rate, length, easing and repeat; Xamarin.Forms steps the callback through the range over
        /// time.
        /// </summary>
        public static void Animate(this IAnimatable self, string name, Action<double> callback, double start = 0, double end = 1, uint rate = 16, uint length = 250, Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
        {
            callback(end);
            finished?.Invoke(end, false);
        }
    }
}
