/*
 * An enemy that homes in on the player and fires aimed shots, driven by its own DispatcherTimer.
 * Each tick it places its sprite and collision box from LeftX/TopY, steps toward playerCoords,
 * counts down to its next shot, tears itself down once Destroyed is set, and prunes its destroyed
 * projectiles. The main window writes playerCoords and sets Destroyed from outside. It must write
 * playerCoords before this enemy's first tick, and it does so in the same tick that spawns the
 * enemy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Journey_of_the_Prairie_Prince
{
    class Enemy : Entity
    {
        /// <summary>
        /// The timer runs from construction, but it does nothing until Initialize attaches
        /// Timer_Tick.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(1), IsEnabled = true };
        /// <summary>
        /// Public so the main window can test these shots against the player and the player's
        /// shots.
        /// </summary>
        public List<Projectile> projectiles = new List<Projectile>();
        /// <summary>
        /// Destroyed shots are collected here first, because removing from projectiles while
        /// enumerating it would throw InvalidOperationException.
        /// </summary>
        private List<Projectile> removeQueue = new List<Projectile>();

        private BitmapImage BMI = new BitmapImage();

        public Tuple<int, int> playerCoords;
        public bool hitPlayer = false;


        private bool moved = false;

        /// <summary>
        /// Pixels per tick along one axis; a diagonal step uses speed / 2 = 1 on each axis.
        /// </summary>
        private int speed = 2;
        /// <summary>
        /// Ticks between shots; reloadtimer is reset to this after each shot.
        /// </summary>
        private int reloadtime = 100;
        private int reloadtimer = 100;
        /// <summary>
        /// Target length of the shot's per-tick vector before each component is rounded to an int.
        /// </summary>
        private int projectileSpeed = 5;
        private Tuple<int, int> aimDirection;




        /// <summary>
        /// The spawn point is stored in LeftX/TopY, which MovementUpdate treats as the sprite's
        /// center. Width, height and the collision box size come from the loaded image.
        /// </summary>
        public void Initialize(Tuple<int, int> spawnLocation)
        {
            timer.Tick += Timer_Tick;

            BMI.BeginInit();
            BMI.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Enemy.png");
            BMI.EndInit();

            Sprite = new Image() { Source = BMI };
            collisionBox.Width = width = (int)Sprite.Source.Width;
            collisionBox.Height = height = (int)Sprite.Source.Height;


            UIGlobal.MainWindow.GameCanvas.Children.Add(Sprite);

            LeftX = spawnLocation.Item1;
            TopY = spawnLocation.Item2;

        }

        /// <summary>
        /// MovementUpdate runs first, so the drawn sprite and collision box reflect the position
        /// left by the previous tick's GenerateMovement.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            MovementUpdate();
            GenerateMovement();
            GenerateAttack();
            CheckDestruction();
            ListMaintenance();
        }

        /// <summary>
        /// The loop tries offsets i = 10 down to -9. When GetCenterX equals the player's X + i, the
        /// enemy moves vertically toward the player; otherwise, when GetCenterY matches, it moves
        /// horizontally. Example: center (305, 400) and player (300, 100) match at i = 5, so TopY
        /// -= 2.
        /// </summary>
        private void GenerateMovement()
        {
            moved = false;
            int i = 10;
            while (i > -10)
            {
                if (GetCenterX == playerCoords.Item1 + i && GetCenterY > playerCoords.Item2)
                {

                    TopY -= speed;
                    moved = true;
                }

                else if (GetCenterX == playerCoords.Item1 + i && GetCenterY < playerCoords.Item2)
                {
                    TopY += speed;
                    moved = true;
                }

                else if (GetCenterY == playerCoords.Item2 + i && GetCenterX > playerCoords.Item1)
                {
                    LeftX -= speed;
                    moved = true;
                }

                else if (GetCenterY == playerCoords.Item2 + i && GetCenterX < playerCoords.Item1)
                {
                    LeftX += speed;
                    moved = true;
                }
                i--;

            }
            // Only when no axis fell inside the band does the enemy take a diagonal step of 1
            // pixel on each axis.
            if (!moved)
            {
                if (GetCenterX > playerCoords.Item1 && GetCenterY > playerCoords.Item2)
                {
                    moved = true;
                    LeftX -= speed / 2;
                    TopY -= speed / 2;
                }

                else if (GetCenterX < playerCoords.Item1 && GetCenterY > playerCoords.Item2)
                {
                    moved = true;
                    LeftX += speed / 2;
                    TopY -= speed / 2;
                }
                else if (GetCenterX > playerCoords.Item1 && GetCenterY < playerCoords.Item2)
                {
                    moved = true;
                    LeftX -= speed / 2;
                    TopY += speed / 2;
                }
                else if (GetCenterX < playerCoords.Item1 && GetCenterY < playerCoords.Item2)
                {
                    moved = true;
                    LeftX += speed / 2;
                    TopY += speed / 2;
                }
            }
        }

        /// <summary>
        /// reloadtimer drops every tick, so a shot fires every 100 ticks. No shot is fired while
        /// the player's X is 0.
        /// </summary>
        private void GenerateAttack()
        {

            reloadtimer--;

            if (reloadtimer <= 0 && playerCoords.Item1 != 0)
            {
                reloadtimer = reloadtime;

                Projectile projectile = new Projectile();




                double hypotenuse = Math.Sqrt(Math.Pow(LeftX - playerCoords.Item1, 2) + Math.Pow(TopY - playerCoords.Item2, 2));

                // Negating (enemy − player) points the shot at the player; components are scaled
                // to length 5 and rounded. Example: enemy (0, 150), player (300, 250): hypotenuse
                // ≈ 316.2, so round(−4.74) = −5 becomes 5 and round(−1.58) = −2 becomes 2, giving
                // a velocity of (5, 2).
                aimDirection = Tuple.Create(((int)Math.Round((LeftX - playerCoords.Item1) * projectileSpeed / hypotenuse, MidpointRounding.AwayFromZero)) * -1, ((int)Math.Round((TopY - playerCoords.Item2) * projectileSpeed / hypotenuse, MidpointRounding.AwayFromZero)) * -1);

                projectile.Initialize(aimDirection);
                projectile.LeftX = GetCenterX;
                projectile.TopY = GetCenterY;

                projectiles.Add(projectile);

            }
        }

        /// <summary>
        /// Converts the center position into the top-left corner for the canvas and the collision
        /// box.
        /// </summary>
        private void MovementUpdate()
        {

            calculatedX = LeftX - width / 2;
            calculatedY = TopY - height / 2;

            
            Canvas.SetLeft(Sprite, calculatedX);
            Canvas.SetTop(Sprite, calculatedY);

            collisionBox.X = calculatedX;
            collisionBox.Y = calculatedY;
        }

        /// <summary>
        /// Flagged shots remove themselves on their own next tick. The main window removes the
        /// enemy from its list.
        /// </summary>
        private void CheckDestruction()
        {
            if (Destroyed)
            {
                foreach (Projectile p in projectiles)
                {
                    p.Destroyed = true;
                }
                timer.IsEnabled = false;
                UIGlobal.MainWindow.GameCanvas.Children.Remove(Sprite);
                GC.Collect();
            }
        }

        /// <summary>
        /// A two-pass removal: collect the destroyed shots, then remove them after enumeration is
        /// finished.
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
