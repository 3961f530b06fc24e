/*
 * Moves a boat sideways from two direction flags and fires from five bullet slots. A slot with
 * status 0 is free, and AddBullet sets it to 1. Callers set the flags, call UpdatePointBoat and
 * UpdatePointBullet each step, and use IsOutY or IsAim to judge each bullet.
 */
namespace WarShip
{
    public class CBoat
    {
        public int TypeBoat;
        public System.Drawing.Point PointBoat;
        public System.Drawing.Image ImageBoat;
        public System.Drawing.Size SizeBoat;
        public int SpeedBoat;
        public int StatusBoat;
        public bool IsLeft;
        public bool IsRight;
        public System.Drawing.Point[] PointBullet;
        public System.Drawing.Image ImageBullet;
        public System.Drawing.Size SizeBullet;
        public int SpeedBullet;
        public int[] StatusBullet;

        public void UpdatePointBoat()
        {
            // IsLeft wins if both flags are set; with neither, the speed drops to 0 so the boat
            // stops.
            if (IsLeft) SpeedBoat = -5;
            else if (IsRight) SpeedBoat = 5;
            else SpeedBoat = 0;

            PointBoat.X += SpeedBoat;
        }
        public void UpdatePointBullet(int i)
        {
            PointBullet[i].Y += SpeedBullet;
        }
        public bool AddBullet(string direction)
        {
            bool result = false;
            // Takes the first slot with status 0, so both bullet arrays need at least five
            // elements; with every slot busy it returns false and changes nothing.
            for (int i = 0; i < 5; i++)
            {
                if (StatusBullet[i] == 0)
                {
                    StatusBullet[i] = 1;
                    PointBullet[i].Y = PointBoat.Y + SizeBoat.Height;
                    // Any other direction string still claims the slot but keeps that slot's
                    // previous X.
                    switch (direction)
                    {
                        case "Left":
                            PointBullet[i].X = PointBoat.X - SizeBullet.Width;
                            break;
                        case "Right":
                            PointBullet[i].X = PointBoat.X + SizeBoat.Width;
                            break;
                        case "Middle":
                            PointBullet[i].X = PointBoat.X + SizeBoat.Width / 2;
                            break;
                    }
                    result = true;
                    break;
                }
            }
            return result;
        }
        public bool IsOutY(int i, int y1, int y2)
        {
            if (PointBullet[i].Y < y1 || PointBullet[i].Y > y2) return true;
            else return false;
        }
        public bool IsAim(int i, System.Drawing.Point point, System.Drawing.Size size)
        {
            // Overlap test with a 5-pixel margin: a 10-wide bullet at X=100 touches a target at
            // X=105 because 110 >= 110.
            if (PointBullet[i].X + SizeBullet.Width >= point.X + 5 && PointBullet[i].X + 5 <= point.X + size.Width && PointBullet[i].Y + SizeBullet.Height >= point.Y + 5 && PointBullet[i].Y + 5 <= point.Y + size.Height)
                return true;
            else return false;
        }
    }
}
