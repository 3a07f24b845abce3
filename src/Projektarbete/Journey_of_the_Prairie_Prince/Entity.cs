/*
 * Shared state for the player, enemies and projectiles: the sprite, an integer position, a size, a
 * collision rectangle and a Destroyed flag that subclass timers and the main window read.
 */
using System.Windows;
using System.Windows.Controls;

namespace Journey_of_the_Prairie_Prince
{
    class Entity
    {

        public Image Sprite
        {
            get;
            set;
        }

        public int LeftX
        {
            get;
            set;
        }
        public int TopY
        {
            get;
            set;
        }

        /// <summary>
        /// Needs Sprite to be set, because it reads the image size.
        /// </summary>
        public int GetCenterX
        {
            get
            {
                return LeftX + (int)Sprite.Source.Width / 2;
            }
        }

        public int GetCenterY
        {
            get
            {
                return TopY + (int)Sprite.Source.Height / 2;
            }
        }
        public int width
        {
            get;
            set;
        }
        public int height
        {
            get;
            set;
        }

        /// <summary>
        /// Rect is a struct, so as a field it can be updated in place. A property would return a
        /// copy, and setting X or Y on that copy would not change the stored value.
        /// </summary>
        public Rect collisionBox;

        public bool Destroyed
        {
            get;
            set;
        } = false;
        public int calculatedX;
        public int calculatedY;
    }
}
