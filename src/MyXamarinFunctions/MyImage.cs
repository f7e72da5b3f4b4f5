/*
 * Cached image whose source, tint and visibility can be fixed values or bindings, with looping
 * rotate, scale and move animations. Setting TintColor, directly or through a binding, runs
 * UpdateColor, which replaces the image's Transformations with a single solid tint. The animation
 * methods are async void loops that keep running after they are started, and they check IsVisible
 * between steps.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Work;
using FFImageLoading.Transformations;

namespace MyXamarinFunctions
{
    public class MyImage : CachedImage
    {
        /// <summary>
        /// UpdateColor acts only when the new value differs from the old one, so an image whose
        /// tint stays at this Transparent default gets no tint transformation.
        /// </summary>
        public static BindableProperty TintColorProperty =
           BindableProperty.Create(propertyName: "TintColor",
           returnType: typeof(Color), declaringType: typeof(MyImage),
           defaultValue: Color.Transparent, defaultBindingMode: BindingMode.OneWay, validateValue: null,
           propertyChanged: UpdateColor);
        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
        public MyImage(string imageSource, string tintColor = "", string visible = "")
        {
            LoadingDelay = 0;
            FadeAnimationEnabled = false;

            // The rule is the same as for the tint: a value containing "Source" is a binding path,
            // and anything else is assigned to Source directly.
            if (imageSource.Contains("Source")) { SetBinding(SourceProperty, new Binding(imageSource)); }
            else { Source = imageSource; }

            if (tintColor.Contains("Source"))
            {
                SetBinding(TintColorProperty, new Binding(tintColor));
            }
            else if (tintColor != "")
            {
                TintColor = Color.FromHex(tintColor);
            }

            if (visible != "")
            {
                SetBinding(IsVisibleProperty, new Binding(visible));
            }
            else
            {
                IsVisible = true;
            }
        }
        public async void RotateImage()
        {
            while (true)
            {

                // Waits while hidden, checking every 100 ms, so the UI thread stays free to show
                // the image again.
                while (!IsVisible) { await Task.Delay(100); }

                for (int j = 1; j < 7; j++)
                {
                    // After the 360-degree step the angle is reset to 0, which looks the same, so
                    // the next RotateTo(60) turns forward instead of winding back. One full turn
                    // is six 500 ms steps of 60 degrees, 3 s in all.
                    if (Rotation >= 360) { Rotation = 0; }

                    await this.RotateTo(j * 60, 500, Easing.Linear);
                }

            }
        }
        public async void ScaleImage()
        {
            while (true)
            {
                while (!IsVisible) { await Task.Delay(100); }


                for (int j = 1; j <= 10; j++)
                {
                    await this.ScaleTo(j * 0.1 + 0.5, 140, Easing.Linear);

                    // Setting j to 0 lets j++ bring it back to 1, so this loop never ends. The
                    // scale climbs 0.6, 0.7 … 1.5 in 140 ms steps and then drops back to 0.6 in
                    // one step. The hidden-wait above therefore runs only before the first pass.
                    if (j == 10)
                    {
                        j = 0;
                    }
                }

            }
        }
        public async void TranslateImage()
        {
            while (IsVisible)
            {
                await this.TranslateTo(0, 200, 5000);
            }
        }
        public async void SwipeDemoUpDown(double size, uint duration)
        {
            while (IsVisible)
            {
                await this.TranslateTo(0, size, duration);
                await this.TranslateTo(0, -size, duration);
            }
        }
        static void UpdateColor(BindableObject bindable, object oldColor, object newColor)
        {
            Color oldTint = (Color)oldColor;
            Color newTint = (Color)newColor;
            if (!oldTint.Equals(newTint))
            {
                MyImage image = (MyImage)bindable;

                var transform = new System.Collections.Generic.List<ITransformation>();
                // Color channels run from 0 to 1 and the transformation takes 0 to 255, so each
                // channel is scaled and truncated: 0.5 becomes 127.
                transform.Add(new TintTransformation((int)(newTint.R * 255), (int)(newTint.G * 255), (int)(newTint.B * 255), (int)(newTint.A * 255)) { EnableSolidColor = true });

                image.Transformations = transform;
            }
        }
    }
}
