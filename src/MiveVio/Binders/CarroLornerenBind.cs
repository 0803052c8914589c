using Xamarin.Forms;

namespace MiveVio.Binders
{
    /// <summary>
    /// Pairs a Tipo code with the image shown for it.
    /// </summary>
    public class CarroLornerenBind
    {
        public int Tipo { get; set; }

        public ImageSource Image { get; set; }
    }
}
