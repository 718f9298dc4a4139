/*
 * XAML markup extension that turns its Source string, settable as content, into an
 * embedded-resource ImageSource; a null Source yields null instead of an image.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlteDor
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

       
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return ImageSource.FromResource(Source);
        }

    }
}
