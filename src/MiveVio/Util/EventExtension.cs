/*
 * Gives labels, images, cached images and absolute layouts a click handler, since they have no
 * click event of their own. Each overload builds a new TapGestureRecognizer, subscribes the given
 * handler to Tapped and adds the recognizer to the element.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace MiveVio.Util
{
    public static class EventExtension
    {
        public static void AddClick(this Label lbl, EventHandler action)
        {
            // A new recognizer is made on every call, so calling AddClick twice on one element
            // adds two recognizers, and one tap then runs both handlers.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += action;
            lbl.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public static void AddClick(this Image img, EventHandler action)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += action;
            img.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public static void AddClick(this CachedImage img, EventHandler action)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += action;
            img.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public static void AddClick(this AbsoluteLayout layout, EventHandler action)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += action;
            layout.GestureRecognizers.Add(tapGestureRecognizer);
        }        
    }
}
