/*
 * A routing effect that resolves to the platform effect registered as MiveVio.LabelShadowEffect
 * and carries the shadow's radius, offset and colour.
 */
using Xamarin.Forms;

namespace MiveVio.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        #region Propriedades

        public float Radius { get; set; }

        public float DistanceX { get; set; }

        public float DistanceY { get; set; }

        public Color Color { get; set; }

        #endregion Propriedades

        public ShadowEffect() : base("MiveVio.LabelShadowEffect")
        {
        }
    }
}
