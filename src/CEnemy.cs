/*
 * Moves a boat sideways at a fixed SpeedBoat and gives it one bullet, which AddBullet refires only
 * while StatusBullet is 0; callers advance both each step and test them with IsOutX, IsOutY and
 * IsAim.
 */
namespace WarShip
{
    public class CEnemy
    {
        public int TypeBoat;
        public System.Drawing.Point PointBoat;
        public System.Drawing.Image ImageBoat;
        public System.Drawing.Size SizeBoat;
        public int SpeedBoat;
        public int StatusBoat;
        public int Score;
        public int BeginLevel;
        public System.Drawing.Point PointBullet;
        public System.Drawing.Image ImageBullet;
        public System.Drawing.Size SizeBullet;
        public int SpeedBullet;
        public int StatusBullet;

        public void UpdatePointBoat()
        {
            PointBoat.X += SpeedBoat;
        }
        public void UpdatePointBullet()
        {
            PointBullet.Y += SpeedBullet;
        }
        public void AddBullet()
        {
            if (StatusBullet == 0)
            {
                StatusBullet = 1;
                // Copying the whole point sets Y to the boat's top edge, then X moves to its
                // horizontal centre.
                PointBullet = PointBoat;
                PointBullet.X = PointBoat.X + SizeBoat.Width / 2;
            }
        }
        public bool IsShot()
        {
            return false;
        }
        public bool IsOutX(int x1, int x2)
        {
            // True only once the boat is fully past a bound: with width 40 and x1=0, X=-41 is out
            // but X=-40 is not.
            if (PointBoat.X + SizeBoat.Width < x1 || PointBoat.X > x2) return true;
            else return false;
        }
        public bool IsOutY(int y1, int y2)
        {
            if (PointBullet.Y < y1 || PointBullet.Y > y2) return true;
            else return false;
        }
        public bool IsAim(System.Drawing.Point point, System.Drawing.Size size)
        {
            // The bullet must lie fully inside the target horizontally, but only its Y is checked
            // against the target's bottom edge.
            if (PointBullet.X >= point.X && PointBullet.X + SizeBullet.Width <= point.X + size.Width && PointBullet.Y <= point.Y + size.Height)
                return true;
            else return false;
        }
    }
}
