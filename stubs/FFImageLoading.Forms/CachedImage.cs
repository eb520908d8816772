// Stand-in for FFImageLoading.Forms CachedImage: a view holding the image properties the pages set.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Only holds the values and draws nothing, unlike FFImageLoading's CachedImage, which loads,
    /// caches and shows Source.
    /// </summary>
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect { get; set; } = Aspect.AspectFit;

        public ImageSource LoadingPlaceholder { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public bool InvalidateLayoutAfterLoaded { get; set; }

        public TimeSpan CacheDuration { get; set; } = TimeSpan.FromDays(30);

        public CacheType CacheType { get; set; } = CacheType.All;

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}
