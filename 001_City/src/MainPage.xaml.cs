/*
 * Backs the main page: the constructor builds its XAML content, each paint clears the SkiaSharp
 * canvas and derives circle sizes from the surface, and a helper turns an element's layout
 * position into coordinates relative to the top of its tree.
 */
using System;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Syncfusion.ListView.XForms;

namespace City
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            try {
                InitializeComponent();
            } catch (Exception e) {
                e.Message.ToString();
                throw;
            }        
        }

        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKSurface surface = e.Surface;
            SKCanvas canvas = surface.Canvas;

            canvas.Clear();

            // The shorter side keeps the circle inside either orientation; a 300x500 surface gives
            // width 300, radius 120 and cx 150.
            float width = Math.Min(info.Width, info.Height);
            float radius = 0.4f * width;
            float cx = width / 2;

           
            using (var path = new SKPath())
            {
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {}


        /// <summary>
        /// Adds the X and Y of each VisualElement ancestor, stopping below App or at a
        /// non-VisualElement parent; a view at (10,20) in a layout at (5,5) returns (15,25).
        /// </summary>
        public (double,double) GetScreenCoordinates(VisualElement view)
        {
            var x = view.X;
            var y = view.Y;

            if (view.Parent.GetType() != typeof(App))
            {
                var parent = (view.Parent as VisualElement);
                while (parent != null)
                {
                    x += parent.X;
                    y += parent.Y;
                    if (parent.Parent.GetType() != typeof(App))
                        parent = parent.Parent as VisualElement;
                    else
                        parent = null;
                }
            }

            return (x, y);
        }

 

        void Button_Clicked(object sender, EventArgs e)
        {
        }
    }
}
