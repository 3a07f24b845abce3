/*
 * A shot that moves by a fixed per-tick vector on its own timer. It removes its sprite when it
 * leaves the 0..600 by 0..500 area or is flagged Destroyed. Owners set LeftX/TopY after Initialize
 * and prune it from their lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Journey_of_the_Prairie_Prince
{
    class Projectile : Entity
    {
        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(1), IsEnabled = true };

        private BitmapImage BMI = new BitmapImage();

        private Tuple<int, int> vectorComponents;

        /// <summary>
        /// xy is the displacement per tick, already scaled by the owner's projectile speed.
        /// </summary>
        public void Initialize(Tuple<int, int> xy)
        {

            timer.Tick += Timer_Tick;

            BMI.BeginInit();
            BMI.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Projectile.png");
            BMI.EndInit();

            Sprite = new Image() { Source = BMI };
            UIGlobal.MainWindow.GameCanvas.Children.Add(Sprite);

            vectorComponents = xy;


            collisionBox.Width = width = (int)Sprite.Source.Width;
            collisionBox.Height = height = (int)Sprite.Source.Height;

            Panel.SetZIndex(Sprite, 0);


        }

        /// <summary>
        /// The z-index is raised to 2 each tick, so the shot draws above the overlay at 1.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            Panel.SetZIndex(Sprite, 2);
            CheckDestruction();
            Movement();
            MovementUpdate();

        }

        private void MovementUpdate()
        {

            calculatedX = LeftX - width / 2;
            calculatedY = TopY - height / 2;

            Canvas.SetLeft(Sprite, calculatedX);
            Canvas.SetTop(Sprite, calculatedY);

            collisionBox.X = calculatedX;
            collisionBox.Y = calculatedY;
        }

        private void Movement()
        {
            LeftX += vectorComponents.Item1;
            TopY += vectorComponents.Item2;
        }

        private void CheckDestruction()
        {
            // Uses the position before this tick's move; for example, LeftX 598 with a velocity of
            // 5 is drawn at 603 and removed on the next tick.
            if (LeftX > 600 || 0 > LeftX || TopY > 500 || 0 > TopY)
            {
                Destroyed = true;
            }

            if (Destroyed)
            {
                timer.IsEnabled = false;

                UIGlobal.MainWindow.GameCanvas.Children.Remove(Sprite);
                GC.Collect();
            }
        }

        private void SetScore()
        {

        }
    }
}
