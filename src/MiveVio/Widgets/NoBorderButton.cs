/*
 * A Button subtype that adds nothing; its constructor is empty.
 */
using Xamarin.Forms;

namespace MiveVio.Widgets
{
    public class NoBorderButton : Button
    {
        public NoBorderButton()
        {

        }
    }
}
