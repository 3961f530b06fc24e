/*
 * Checks CBoat and CEnemy directly, without a form, at the exact pixel edges of bomb placement,
 * hit tests and out-of-field tests.
 */
using System.Drawing;
using Xunit;

namespace WarShip.Tests
{
    // The rules of CBoat and CEnemy that the jobs rest on, at their edges.
    public class RuleTests
    {
        /// <summary>
        /// Ship at (100, 40), 64 × 26, bombs 10 × 14, five slots; every number below is worked from
        /// these.
        /// </summary>
        static CBoat Boat() => new CBoat
        {
            PointBoat = new Point(100, 40),
            SizeBoat = new Size(64, 26),
            SizeBullet = new Size(10, 14),
            PointBullet = new Point[5],
            StatusBullet = new int[5]
        };

        [Fact]
        public void AddBulletPlacesLeftRightAndMiddleBombsInFiveSlotsThenRefuses()
        {
            var boat = Boat();
            Assert.True(boat.AddBullet("Left"));
            Assert.True(boat.AddBullet("Right"));
            Assert.True(boat.AddBullet("Middle"));
            // All three start at the keel, Y 40 + 26 = 66: Left at 100 − 10 = 90, one bomb width
            // before the hull; Right at 100 + 64 = 164; Middle at 100 + 32 = 132.
            Assert.Equal(new[] { new Point(90, 66), new Point(164, 66), new Point(132, 66) }, new[] { boat.PointBullet[0], boat.PointBullet[1], boat.PointBullet[2] });
            Assert.True(boat.AddBullet("Middle"));
            Assert.True(boat.AddBullet("Middle"));
            // A sixth bomb is refused while all five slots are taken.
            Assert.False(boat.AddBullet("Middle"));
            boat.StatusBullet[3] = 0;
            // A freed slot is reused, and the bomb is placed for the side asked for.
            Assert.True(boat.AddBullet("Left"));
            Assert.Equal(90, boat.PointBullet[3].X);
        }

        [Fact]
        public void IsAimKeepsItsMargins()
        {
            // A bomb must overlap a submarine by 5 px on each side.
            var boat = Boat();
            var sub = new Point(200, 100);
            var size = new Size(50, 20);
            boat.PointBullet[0] = new Point(195, 110);
            // The submarine spans X 200–250 and Y 100–120; a bomb at X 195 reaches to 205, a 5 px
            // overlap.
            Assert.True(boat.IsAim(0, sub, size));
            boat.PointBullet[0] = new Point(194, 110);
            Assert.False(boat.IsAim(0, sub, size));
            boat.PointBullet[0] = new Point(245, 115);
            // A bomb's left edge may be at most 5 px inside the right edge, here 245.
            Assert.True(boat.IsAim(0, sub, size));
            boat.PointBullet[0] = new Point(246, 115);
            Assert.False(boat.IsAim(0, sub, size));
            boat.PointBullet[0] = new Point(220, 116);
            // The bomb's top must be at least 5 px above the submarine's bottom at 120, so Y 115
            // hits and 116 misses.
            Assert.False(boat.IsAim(0, sub, size));

            // A mine must lie wholly within the ship's width, at or above its keel.
            var enemy = new CEnemy { SizeBullet = new Size(13, 13) };
            var ship = new Point(100, 40);
            var hull = new Size(64, 26);
            enemy.PointBullet = new Point(151, 66);
            // 151 + 13 = 164 meets the hull's right edge exactly.
            Assert.True(enemy.IsAim(ship, hull));
            enemy.PointBullet = new Point(152, 66);
            Assert.False(enemy.IsAim(ship, hull));
            enemy.PointBullet = new Point(99, 50);
            Assert.False(enemy.IsAim(ship, hull));
            enemy.PointBullet = new Point(120, 67);
            // The keel is at 40 + 26 = 66, so a mine at 67 misses.
            Assert.False(enemy.IsAim(ship, hull));
        }

        [Fact]
        public void ASubmarineIsOutOnlyOnceWhollyOffTheFieldAndAMineOutsideItsBand()
        {
            var enemy = new CEnemy { SizeBoat = new Size(64, 19) };
            enemy.PointBoat.X = -64;
            // A 64 px submarine at −64 still reaches X 0, so it is not out yet.
            Assert.False(enemy.IsOutX(0, 510));
            enemy.PointBoat.X = -65;
            Assert.True(enemy.IsOutX(0, 510));
            enemy.PointBoat.X = 510;
            Assert.False(enemy.IsOutX(0, 510));
            enemy.PointBoat.X = 511;
            Assert.True(enemy.IsOutX(0, 510));

            enemy.PointBullet.Y = 45;
            // The band's limits, 45 and 377, count as inside.
            Assert.False(enemy.IsOutY(45, 377));
            enemy.PointBullet.Y = 44;
            Assert.True(enemy.IsOutY(45, 377));
            enemy.PointBullet.Y = 378;
            Assert.True(enemy.IsOutY(45, 377));
        }
    }
}
