// Stand-in for Xamarin.FFImageLoading.Forms (no registry serves it here): an Image with the downsampling settings the pages set.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// This stub only stores the value and never resizes the image, unlike FFImageLoading,
        /// which downsamples it when loading.
        /// </summary>
        public double DownsampleWidth { get; set; }
        public double DownsampleHeight { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public bool? BitmapOptimizations { get; set; }
    }
}
