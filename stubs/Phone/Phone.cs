// The phone: a stand-in for the Android device. It starts the program as Android does (the
// activity marked MainLauncher, its OnCreate on the main thread, the main page laid out on the
// screen, Start), and delivers what a person does: taps, swipes, back, sleep and resume. It reads
// the screen back as the visible texts and the images of the visible canvases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.OS;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    public sealed class Phone
    {
        /// <summary>
        /// A list item's height where its view asks for none.
        /// </summary>
        const double ListItemHeight = 70;

        readonly Looper looper = Looper.MainLooper;
        readonly Dictionary<CollectionView, double> listScrolls = new Dictionary<CollectionView, double>();
        readonly Dictionary<CollectionView, int> listScrollRequests = new Dictionary<CollectionView, int>();
        readonly Dictionary<object, View> listItemViews = new Dictionary<object, View>();
        readonly Dictionary<View, CollectionView> itemLists = new Dictionary<View, CollectionView>();

        public double ScreenWidth { get; }
        public double ScreenHeight { get; }
        public Application App { get; private set; }

        public Phone(double screenWidth = 400, double screenHeight = 800)
        {
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            Xamarin.Forms.Forms.ScreenSize = new Size(screenWidth, screenHeight);
            Type launcher = FindMainLauncher();
            looper.Invoke(() =>
            {
                var activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
                activity.PerformCreate(null);
                App = activity.FormsApplication;
                EnablePlatform(App.MainPage);
                App.MainPage.Layout(new Rectangle(0, 0, screenWidth, screenHeight));
                foreach (var list in Find<CollectionView>())
                {
                    listScrolls[list] = 0;
                    list.ScrollToRequested += (sender, e) => listScrollRequests[(CollectionView)sender] = e.Index;
                }
                App.SendStart();
            });
            Settle();
        }

        /// <summary>
        /// As renderers are made for each view, every view of the tree takes part in layout, now
        /// and when it is added later.
        /// </summary>
        static void EnablePlatform(Element root)
        {
            void Enable(Element element)
            {
                if (element is VisualElement view)
                {
                    view.IsPlatformEnabled = true;
                }
            }
            foreach (Element element in root.Descendants().Prepend(root))
            {
                Enable(element);
            }
            root.DescendantAdded += (sender, e) => Enable(e.Element);
        }

        /// <summary>
        /// The activity that the app's manifest marks as its launcher.
        /// </summary>
        static Type FindMainLauncher()
        {
            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    var activity = type.GetCustomAttribute<ActivityAttribute>();
                    if (activity != null && activity.MainLauncher)
                    {
                        return type;
                    }
                }
            }
            throw new InvalidOperationException("No activity is marked MainLauncher.");
        }

        public void Tap(double x, double y, int wait = -1)
        {
            looper.Invoke(() =>
            {
                object target = TopmostAt(x, y, out Point origin);
                if (target is Button button)
                {
                    var controller = (IButtonController)button;
                    controller.SendPressed();
                    controller.SendReleased();
                    controller.SendClicked();
                }
                else if (target is SKCanvasView canvas)
                {
                    var point = new SKPoint((float)(x - origin.X), (float)(y - origin.Y));
                    canvas.SendTouch(new SKTouchEventArgs(1, SKTouchAction.Pressed, point, true));
                    canvas.SendTouch(new SKTouchEventArgs(1, SKTouchAction.Released, point, false));
                }
                else if (target is KeyValuePair<CollectionView, object> item)
                {
                    item.Key.SelectedItem = item.Value;
                }
            });
            After(wait);
        }

        /// <summary>
        /// Pressed at the start, moved in ten steps, released at the end, when the topmost view
        /// under the start is a canvas. A wait that is not negative replaces the settling.
        /// </summary>
        public void Swipe(double x1, double y1, double x2, double y2, int wait = -1)
        {
            looper.Invoke(() =>
            {
                if (!(TopmostAt(x1, y1, out Point origin) is SKCanvasView canvas))
                {
                    return;
                }
                SKPoint At(double x, double y) => new SKPoint((float)(x - origin.X), (float)(y - origin.Y));
                canvas.SendTouch(new SKTouchEventArgs(1, SKTouchAction.Pressed, At(x1, y1), true));
                for (int step = 1; step <= 10; step++)
                {
                    canvas.SendTouch(new SKTouchEventArgs(1, SKTouchAction.Moved, At(x1 + (x2 - x1) * step / 10, y1 + (y2 - y1) * step / 10), true));
                }
                canvas.SendTouch(new SKTouchEventArgs(1, SKTouchAction.Released, At(x2, y2), false));
            });
            After(wait);
        }

        public void Back()
        {
            looper.Invoke(() => App.MainPage.SendBackButtonPressed());
            Settle();
        }

        public void Sleep()
        {
            looper.Invoke(() => App.SendSleep());
            Settle();
        }

        public void Resume()
        {
            looper.Invoke(() => App.SendResume());
            Settle();
        }

        /// <summary>
        /// Settles after a command, or waits the given time when it is not negative.
        /// </summary>
        void After(int wait)
        {
            if (wait < 0)
            {
                Settle();
            }
            else
            {
                Wait(wait);
            }
        }

        /// <summary>
        /// Lets the main loop run for the given time, as a person waits.
        /// </summary>
        public void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
            ThrowIfCrashed();
        }

        /// <summary>
        /// Lets the main loop run until nothing is due in the next 1.5 s (at most 3 s, as an
        /// endless animation never ends), so that animations and short delays have played.
        /// </summary>
        public void Settle()
        {
            DateTime end = DateTime.UtcNow.AddSeconds(3);
            int quiet = 0;
            while (quiet < 3 && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
                DateTime? due = looper.NextDue();
                quiet = due == null || due > DateTime.UtcNow.AddSeconds(1.5) ? quiet + 1 : 0;
            }
            ThrowIfCrashed();
        }

        void ThrowIfCrashed()
        {
            List<Exception> crashes = looper.TakeExceptions();
            if (crashes.Count > 0)
            {
                throw new AggregateException("The app crashed.", crashes);
            }
        }

        /// <summary>
        /// The texts a person sees, from the top of the screen down.
        /// </summary>
        public List<string> Texts()
        {
            return PlacedTexts().Select(text => text.Value).ToList();
        }

        /// <summary>
        /// The visible texts with the centre of each on the screen, from the top down.
        /// </summary>
        public List<KeyValuePair<Point, string>> PlacedTexts()
        {
            var texts = new List<KeyValuePair<Point, string>>();
            looper.Invoke(() => Visit((element, bounds) =>
            {
                if (element is Label label && !string.IsNullOrEmpty(label.Text))
                {
                    texts.Add(new KeyValuePair<Point, string>(bounds.Center, label.Text));
                }
            }));
            return texts.OrderBy(text => Math.Round(text.Key.Y)).ThenBy(text => text.Key.X).ToList();
        }

        /// <summary>
        /// The last image of each visible canvas, by the canvas's class name.
        /// </summary>
        public Dictionary<string, SKImage> Canvases()
        {
            var canvases = new Dictionary<string, SKImage>();
            looper.Invoke(() => Visit((element, bounds) =>
            {
                if (element is SKCanvasView canvas && canvas.LastImage != null)
                {
                    canvases[canvas.GetType().Name] = canvas.LastImage;
                }
            }));
            return canvases;
        }

        public List<string> WritePngs(string folder)
        {
            Directory.CreateDirectory(folder);
            var files = new List<string>();
            foreach (var canvas in Canvases())
            {
                string file = Path.Combine(folder, canvas.Key + ".png");
                using (SKData png = canvas.Value.Encode(SKEncodedImageFormat.Png, 100))
                using (FileStream stream = File.Create(file))
                {
                    png.SaveTo(stream);
                }
                files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Every element of the page in drawing order, of the given type.
        /// </summary>
        public List<T> Find<T>() where T : Element
        {
            var found = new List<T>();
            looper.Invoke(() => Walk(App.MainPage, found));
            return found;
        }

        static void Walk<T>(Element element, List<T> found) where T : Element
        {
            if (element is T match)
            {
                found.Add(match);
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, found);
            }
        }

        /// <summary>
        /// The last visible view in drawing order under the point, as Android hands it the touch:
        /// a button, a canvas or a list item (for any view inside that item), or null when another
        /// view covers the point.
        /// </summary>
        object TopmostAt(double x, double y, out Point origin)
        {
            Element topmost = null;
            Point topmostOrigin = Point.Zero;
            Visit((element, bounds) =>
            {
                if (element is View && bounds.Contains(x, y))
                {
                    topmost = element;
                    topmostOrigin = bounds.Location;
                }
            });
            origin = topmostOrigin;
            for (Element element = topmost; element != null; element = element.Parent)
            {
                if (element is View view && itemLists.TryGetValue(view, out CollectionView list))
                {
                    return new KeyValuePair<CollectionView, object>(list, view.BindingContext);
                }
            }
            return topmost is Button || topmost is SKCanvasView ? topmost : null;
        }

        /// <summary>
        /// Calls back every visible element on the screen in drawing order with its bounds on the
        /// screen; a list shows its items one under the other, as its renderer would.
        /// </summary>
        void Visit(Action<Element, Rectangle> visitor)
        {
            Visit(App.MainPage, Point.Zero, visitor);
        }

        void Visit(Element element, Point parentOrigin, Action<Element, Rectangle> visitor)
        {
            Rectangle bounds = new Rectangle(parentOrigin, Size.Zero);
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible || visual.Opacity <= 0 || visual.Width <= 0 || visual.Height <= 0)
                {
                    return;
                }
                bounds = new Rectangle(parentOrigin.X + visual.X + visual.TranslationX, parentOrigin.Y + visual.Y + visual.TranslationY, visual.Width, visual.Height);
                if (bounds.Right <= 0 || bounds.Bottom <= 0 || bounds.Left >= ScreenWidth || bounds.Top >= ScreenHeight)
                {
                    return;
                }
            }
            visitor(element, bounds);
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                Visit(child, bounds.Location, visitor);
            }
            if (element is CollectionView list && list.ItemsSource is IEnumerable items)
            {
                if (listScrollRequests.TryGetValue(list, out int index))
                {
                    ScrollTo(list, index);
                    listScrollRequests.Remove(list);
                }
                double top = -listScrolls[list];
                foreach (object item in items)
                {
                    View view = ItemView(list, item);
                    double height = view.HeightRequest > 0 ? view.HeightRequest : ListItemHeight;
                    if (top + height > 0 && top < list.Height)
                    {
                        view.Layout(new Rectangle(0, top, list.Width, height));
                        Visit(view, bounds.Location, visitor);
                    }
                    top += height;
                }
            }
        }

        View ItemView(CollectionView list, object item)
        {
            if (!listItemViews.TryGetValue(item, out View view))
            {
                view = (View)list.ItemTemplate.CreateContent();
                EnablePlatform(view);
                view.BindingContext = item;
                listItemViews[item] = view;
                itemLists[view] = list;
            }
            return view;
        }

        /// <summary>
        /// Scrolls the least that shows the item at index, as MakeVisible asks, once the list is
        /// on the screen.
        /// </summary>
        void ScrollTo(CollectionView list, int index)
        {
            double itemHeight = ListItemHeight;
            double top = index * itemHeight;
            double scroll = listScrolls[list];
            if (top < scroll)
            {
                scroll = top;
            }
            else if (top + itemHeight > scroll + list.Height)
            {
                scroll = top + itemHeight - list.Height;
            }
            listScrolls[list] = Math.Max(0, scroll);
        }
    }
}
