/*
 * Hosts the game loop. UIGlobal exposes this window so that entities can add their sprites to
 * GameCanvas. The window's timer raises the score and difficulty, randomly spawns enemies at four
 * edge points and resolves collisions using the projectile lists owned by the player and each
 * enemy, while every entity moves itself on its own timer. When the player is flagged Destroyed,
 * the loop stops and shows the score.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Journey_of_the_Prairie_Prince
{
    /// <summary>
    /// Must be set before any entity's Initialize runs; the constructor sets it before
    /// player.Initialize.
    /// </summary>
    public static class UIGlobal
    {
        public static MainWindow MainWindow
        {
            get;
            set;
        }
    }
    public partial class MainWindow : Window
    {
        DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(1), IsEnabled = true };
        Random random = new Random();
        List<Enemy> enemies = new List<Enemy>();
        List<Enemy> removeQueue = new List<Enemy>();
        Player player = new Player();
        /// <summary>
        /// Spawn weight per tick. difficultyMod gains 0.01 each tick, and reaching difficultyModMod
        /// raises difficulty by one and lowers the threshold by 0.1, so raises come after about 200
        /// ticks, then 190, then 180, and so on.
        /// </summary>
        int difficulty = 4;
        int score = 0;
        double difficultyMod = 0;
        double difficultyModMod = 2;

        int enemySpawn;

        /// <summary>
        /// InitializeComponent creates GameCanvas, and UIGlobal must point here before the player
        /// adds its sprite.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            UIGlobal.MainWindow = this;
            Initialize();
            timer.Tick += Timer_Tick;
            player.Initialize();
        }

        /// <summary>
        /// The overlay image sits at z-index 1, above sprites left at the default 0 and below
        /// projectiles, which raise themselves to 2.
        /// </summary>
        private void Initialize()
        {
            BitmapImage ground = new BitmapImage();
            ground.BeginInit();
            ground.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Overlay2.png");
            ground.EndInit();
            GameCanvas.Background = new ImageBrush() { ImageSource = ground };

            BitmapImage overlay = new BitmapImage();
            overlay.BeginInit();
            overlay.UriSource = new Uri(Environment.CurrentDirectory + "/Images/Overlay1.png");
            overlay.EndInit();

            Image image = new Image() { Source = overlay };

            GameCanvas.Children.Add(image);
            Panel.SetZIndex(image, 1);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            score++;
            SetScore();
            difficultyMod += 0.01;
            if (difficultyMod >= difficultyModMod)
            {
                difficulty++;
                difficultyMod = 0;
                difficultyModMod -= 0.1;
            }
            // random.Next(1, 1000) yields 1..999. With difficulty 4, only 997, 998 and 999 pass,
            // so the spawn chance is 3 in 999 per tick, or in general (difficulty − 1) in 999.
            if (random.Next(1, 1000) > 1000 - difficulty)
            {
                Enemy enemy = new Enemy();
                // Next(1, 5) yields 1..4, one value for each spawn point.
                enemySpawn = random.Next(1, 5);

                if (enemySpawn == 1)
                {
                     enemy.Initialize(Tuple.Create(300, 0));
                }
                if (enemySpawn == 2)
                {
                    enemy.Initialize(Tuple.Create(300, 500));
                }
                if (enemySpawn == 3)
                {
                    enemy.Initialize(Tuple.Create(0, 150));
                }
                if (enemySpawn == 4)
                {
                    enemy.Initialize(Tuple.Create(500, 150));
                }
                
                enemies.Add(enemy);
            }


            foreach (Enemy enemy in enemies)
            {
                // The player's LeftX/TopY is the player sprite's center, because
                // Player.MovementUpdate offsets by half its size.
                enemy.playerCoords = Tuple.Create(player.LeftX, player.TopY);

                foreach (Projectile projectile in player.projectiles)
                {
                    if (projectile.collisionBox.IntersectsWith(enemy.collisionBox))
                    {
                        enemy.Destroyed = true;
                        // Each player shot that overlaps adds 1000 and queues the enemy again.
                        // Remove later just returns false for duplicates.
                        score += 1000;
                        removeQueue.Add(enemy);
                    }
                }

                if (enemy.collisionBox.IntersectsWith(player.collisionBox))
                {
                    player.Destroyed = true;
                    enemy.Destroyed = true;
                    removeQueue.Add(enemy);
                }

                foreach (Projectile projectile in enemy.projectiles)
                {
                    if (projectile.collisionBox.IntersectsWith(player.collisionBox))
                    {
                        player.Destroyed = true;
                    }

                    // These loops run over every pair of player and enemy shots once per shot of
                    // this enemy. Setting Destroyed does not change the lists, so enumeration
                    // stays valid.
                    foreach (Projectile playerProjectile in player.projectiles)
                    {
                        foreach (Projectile enemyProjectile in enemy.projectiles)
                        {
                            if (enemyProjectile.collisionBox.IntersectsWith(playerProjectile.collisionBox))
                            {
                                enemyProjectile.Destroyed = true;
                                playerProjectile.Destroyed = true;
                            }
                        }
                    }
                }

            }

            // The message box is modal; the window closes once OK is returned.
            if (player.Destroyed == true)
            {
                timer.IsEnabled = false;
                if (MessageBox.Show("You Died| Your score was " + score, score.ToString(), MessageBoxButton.OK) == MessageBoxResult.OK)
                {
                    Close();
                }
            }

            // Removal is deferred to here because removing from enemies inside the foreach above
            // would throw.
            foreach (Enemy enemy in removeQueue)
            {
                enemies.Remove(enemy);
            }

            removeQueue.Clear();
        }

        private void SetScore()
        {
            ScoreBox.Text = "Score: " + score;
        }
    }
}
