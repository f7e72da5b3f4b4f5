// Stand-in for SkiaSharp.Views.Forms: a canvas view that paints into a real raster SKSurface of
// its laid-out size, and the touch and paint event types that the views use.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
    }

    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            Location = location;
            InContact = inContact;
        }

        public long Id { get; }
        public SKTouchAction ActionType { get; }
        public SKPoint Location { get; }
        public bool InContact { get; }
        public bool Handled { get; set; }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public bool EnableTouchEvents { get; set; }

        /// <summary>
        /// The image of the last paint, or null before the view had a size.
        /// </summary>
        public SKImage LastImage { get; private set; }

        /// <summary>
        /// Paints at once on the UI thread, one pixel a unit, as a renderer does on its next frame.
        /// </summary>
        public void InvalidateSurface()
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(InvalidateSurface);
                return;
            }
            int width = (int)Math.Round(Width);
            int height = (int)Math.Round(Height);
            if (width <= 0 || height <= 0)
            {
                return;
            }
            var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
            using (SKSurface surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
                // The previous image is left to the collector: a reader may still hold it.
                LastImage = surface.Snapshot();
            }
        }

        /// <summary>
        /// The entry through which the host delivers a touch, in the view's own units.
        /// </summary>
        public void SendTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                OnTouch(e);
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
        }

        protected virtual void OnTouch(SKTouchEventArgs e)
        {
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}
