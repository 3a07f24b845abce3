/*
 * A player moved with W/A/S/D and firing with Space, on its own DispatcherTimer. Each tick it
 * stops itself if Destroyed, places its sprite from LeftX/TopY (the sprite's center), reads the
 * keys to move and set its facing, fires when reloaded, and prunes its destroyed shots. The main
 * window reads projectiles and collisionBox for collision tests and sets Destroyed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Journey_of_the_Prairie_Prince
{
    class Player : Entity
    {
        DispatcherTimer timer = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(1),
            IsEnabled = true
        };


        public int speed = 3;

        /// <summary>
        /// The same image is loaded four times with different Rotation values, giving one facing
        /// for each direction.
        /// </summary>
        private BitmapImage down = new BitmapImage();
        private BitmapImage left = new BitmapImage();
        private BitmapImage up = new BitmapImage();
        private BitmapImage right = new BitmapImage();


        private int reloadtimer = 0;
        private int reloadtime = 20;
        private int projectileSpeed = 6;
        public List<Projectile> projectiles = new List<Projectile>();
        private List<Projectile> removeQueue = new List<Projectile>();

        /// <summary>
        /// A unit step for shots, starting downward. Keys are checked in W, S, A, D order, so the
        /// last held key wins; for example, holding W and A aims left.
        /// </summary>
        public Tuple<int, int> aimDirection = Tuple.Create(0,1);



        /// <summary>
        /// UriSource and Rotation must be set between BeginInit and EndInit. The start point (300,
        /// 250) is the sprite's center.
        /// </summary>
        public void Initialize()
        {
            timer.Tick += Timer_Tick;

            down.BeginInit();
            left.BeginInit();
            up.BeginInit();
            right.BeginInit();


            down.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Player.png");
            left.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Player.png");
            up.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Player.png");
            right.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Player.png");

            down.EndInit();

            left.Rotation = Rotation.Rotate90;
            left.EndInit();
            up.Rotation = Rotation.Rotate180;
            up.EndInit();
            right.Rotation = Rotation.Rotate270;
            right.EndInit();

            Sprite = new Image() { Source = down };

            LeftX = 300;
            TopY = 250;

            UIGlobal.MainWindow.GameCanvas.Children.Add(Sprite);

        }

        /// <summary>
        /// MovementUpdate runs before CheckMovement, so Canvas.GetTop/GetLeft already hold a
        /// position when the bounds are checked.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {

            CheckDeath();
            MovementUpdate();
            CheckMovement();
            CheckAttack();

            ListMaintenance();
        }

        /// <summary>
        /// The bounds are tested on the previous top-left corner before the move. A top of 2 with
        /// speed 3 therefore ends at −1; the range allowed is 0..600 horizontally and 0..500
        /// vertically.
        /// </summary>
        private void CheckMovement()
        {
            if (Keyboard.IsKeyDown(Key.W))
            {
                if (Canvas.GetTop(Sprite) > 0)
                {
                    TopY -= speed;
                }
                Sprite.Source = up;

                aimDirection = Tuple.Create(0, -1);
            }

            if (Keyboard.IsKeyDown(Key.S))
            {
                if (Canvas.GetTop(Sprite) < 500)
                {
                    TopY += speed;
                }
                Sprite.Source = down;

                aimDirection = Tuple.Create(0, 1);
            }

            if (Keyboard.IsKeyDown(Key.A))
            {
                if (Canvas.GetLeft(Sprite) > 0)
                {
                    LeftX -= speed;
                }
                Sprite.Source = left;

                aimDirection = Tuple.Create(-1, 0);
            }

            if (Keyboard.IsKeyDown(Key.D))
            {
                if (Canvas.GetLeft(Sprite) < 600)
                {
                    LeftX += speed;
                }
                Sprite.Source = right;

                aimDirection = Tuple.Create(1, 0);

            }
        }

        /// <summary>
        /// reloadtimer starts at 0 and keeps falling while Space is up, so the first press fires at
        /// once and a held Space fires every 20 ticks. Facing left, for example, gives a velocity
        /// of (−6, 0) from the player's center.
        /// </summary>
        private void CheckAttack()
        {
            reloadtimer--;

            if (Keyboard.IsKeyDown(Key.Space) && reloadtimer <= 0)
            {
                reloadtimer = reloadtime;

                Projectile projectile = new Projectile();

                projectile.Initialize(Tuple.Create(aimDirection.Item1 * projectileSpeed, aimDirection.Item2 * projectileSpeed));
                projectile.LeftX = LeftX;
                projectile.TopY = TopY;

                projectiles.Add(projectile);

            }
        }

        /// <summary>
        /// The size is recomputed each tick because Sprite.Source changes with facing, and the 90°
        /// and 270° rotations swap width and height.
        /// </summary>
        private void MovementUpdate()
        {
            collisionBox.Width = width = (int)Sprite.Source.Width;
            collisionBox.Height = height = (int)Sprite.Source.Height;

            calculatedX = LeftX - width / 2;
            calculatedY = TopY - height / 2;

            Canvas.SetLeft(Sprite, calculatedX);
            Canvas.SetTop(Sprite, calculatedY);

            collisionBox.X = calculatedX;
            collisionBox.Y = calculatedY;
        }

        /// <summary>
        /// Flags every shot for removal and stops the timer; the main window reacts to Destroyed.
        /// </summary>
        private void CheckDeath()
        {
            if (Destroyed)
            {
                foreach (Projectile projectile in projectiles)
                {
                    projectile.Destroyed = true;
                }
                timer.IsEnabled = false;
            }
        }

        /// <summary>
        /// Collects destroyed shots first, then removes them, so projectiles is not changed during
        /// enumeration.
        /// </summary>
        private void ListMaintenance()
        {

            foreach (Projectile projectile in projectiles)
            {
                if (projectile.Destroyed)
                {
                    removeQueue.Add(projectile);
                }
            }
            foreach (Projectile projectile in removeQueue)
            {
                projectiles.Remove(projectile);
            }
            removeQueue.Clear();
        }
    }
}
