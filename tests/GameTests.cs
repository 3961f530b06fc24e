/*
 * Drives frmGame without a message loop: each test opens a shown form, calls its private key,
 * timer and helper methods by reflection, and reads or sets its private fields. Because the
 * WinForms timers are never pumped here, nothing advances unless a test calls a Tick handler
 * itself, so every step of play is explicit and repeatable. NewGame must run before moving or
 * bombing, since F2 alone leaves the ship off the field until timMessage ticks. The assembly
 * attribute makes the tests run one at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WarShip.Tests
{
    // Drives frmGame as the program joins it: the form is created and shown, and its own
    // private handlers are invoked and its own fields read by reflection.
    public class GameTests
    {
        /// <summary>
        /// frmGame's handlers and fields are private instance members, so these flags are needed to
        /// find them; a misspelled name makes GetField or GetMethod return null and the helper then
        /// throws a NullReferenceException.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Runs once, before the first test touches the class; copying with overwrite set lets a
        /// rerun replace files left by an earlier run.
        /// </summary>
        static GameTests()
        {
            // PlaySound looks next to the executable, which under dotnet test is the test host:
            // the sounds that the build put beside WarShip.exe are copied there.
            foreach (string wav in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.WAV"))
                File.Copy(wav, Path.Combine(Application.StartupPath, Path.GetFileName(wav)), true);
        }

        static frmGame Open()
        {
            var form = new frmGame();
            // Show, not just the constructor, raises the form's Load event; each test disposes the
            // form through its using block.
            form.Show();
            return form;
        }

        /// <summary>
        /// The cast throws InvalidCastException if T does not match the field's type.
        /// </summary>
        static T Field<T>(frmGame form, string name) => (T)typeof(frmGame).GetField(name, Private).GetValue(form);

        /// <summary>
        /// Arguments go to the private method in declared order; an exception inside it surfaces
        /// wrapped in a TargetInvocationException.
        /// </summary>
        static object Call(frmGame form, string name, params object[] args) => typeof(frmGame).GetMethod(name, Private).Invoke(form, args);

        static void Set(frmGame form, string name, object value) => typeof(frmGame).GetField(name, Private).SetValue(form, value);

        /// <summary>
        /// Passes the form as sender with a fresh KeyEventArgs, as a real KeyDown would.
        /// </summary>
        static void Key(frmGame form, Keys key) => Call(form, "frmGame_KeyDown", form, new KeyEventArgs(key));

        static void KeyUp(frmGame form, Keys key) => Call(form, "frmGame_KeyUp", form, new KeyEventArgs(key));

        /// <summary>
        /// Relies on the handler naming pattern, so "timMove" calls timMove_Tick; one call is one
        /// tick, whatever the timer's interval.
        /// </summary>
        static void Tick(frmGame form, string timer) => Call(form, timer + "_Tick", form, EventArgs.Empty);

        // F2, then timMessage's tick brings the ship in.
        static CBoat NewGame(frmGame form)
        {
            Key(form, Keys.F2);
            Tick(form, "timMessage");
            return Field<CBoat>(form, "Boat");
        }

        /// <summary>
        /// Takes enemy slot 0 and makes it a type 1 submarine at a chosen point, so that hits and
        /// mines can be placed exactly.
        /// </summary>
        static CEnemy Submarine(frmGame form, Point at)
        {
            var enemy = Field<CEnemy[]>(form, "arrEnemy")[0];
            Call(form, "SetEnemyData", enemy, 1);
            // Assigned after SetEnemyData, so any position that call gives is replaced by at.
            enemy.PointBoat = at;
            return enemy;
        }

        /// <summary>
        /// FileName stays set after playback ends, so this tells whether the sound was ever started
        /// on this form, not whether it is still playing; players never used have a null FileName
        /// and are skipped.
        /// </summary>
        static bool Played(frmGame form, string sound) => Array.Exists(Players(form), p => p.FileName != null && p.FileName.EndsWith(sound));

        static AxMediaPlayer.AxMediaPlayer[] Players(frmGame form) => Field<AxMediaPlayer.AxMediaPlayer[]>(form, "ampSound");

        [Fact]
        public void StartOpensTheFieldWithTheStatusLineAndSubmarinesCrossing()
        {
            using (var form = Open())
            {
                Assert.Equal("潜艇游戏V2.00", form.Text);
                Assert.EndsWith("Boat:3  Count:0  Level:1", Field<Label>(form, "lblStatus").Text);
                Assert.Equal("按F2开始新游戏", Field<Label>(form, "lblMessage").Text);
                var picGame = Field<PictureBox>(form, "picGame");
                Assert.Equal(picGame.Height + Field<Label>(form, "lblMessage").Height, form.Height);
                Assert.True(Field<Timer>(form, "timLoad").Enabled && Field<Timer>(form, "timMove").Enabled);

                var enemies = Field<CEnemy[]>(form, "arrEnemy");
                // Capped at 200 ticks so that a submarine that never spawns fails the assertion
                // below instead of hanging the run.
                for (int i = 0; i < 200 && enemies[0].StatusBoat == 0; i++)
                    Tick(form, "timLoad");
                Assert.Equal(1, enemies[0].StatusBoat);
                int x = enemies[0].PointBoat.X;
                Tick(form, "timMove");
                // One timMove tick moves a submarine by exactly its SpeedBoat, whose sign gives
                // the direction.
                Assert.Equal(x + enemies[0].SpeedBoat, enemies[0].PointBoat.X);
                // Spawning goes on past level 54.
                Set(form, "mintLevel", 55);
                // Passes as long as this tick throws nothing at a level above 54.
                Tick(form, "timLoad");
            }
        }

        [Fact]
        public void SoundGoesToTheFirstFreePlayerAndIsDroppedWhenAllAreBusy()
        {
            using (var form = Open())
            {
                var players = Players(form);
                Key(form, Keys.F2);
                // The path is built with a backslash; the player converts it to the platform's
                // separator when it reads the file.
                Assert.Equal(Application.StartupPath + "\\Start.WAV", players[0].FileName);
                // With no message loop the player's own timer never fires, so a started player
                // stays mpPlaying for the whole test.
                Assert.Equal(MediaPlayer.MPPlayStateConstants.mpPlaying, players[0].PlayState);
                Call(form, "PlaySound", "BZ.WAV");
                Assert.EndsWith("BZ.WAV", players[1].FileName);
                // Players 0 and 1 are already busy, so this loop fills slots 2 to 7 and leaves no
                // free player.
                for (int i = 2; i < 8; i++)
                    Call(form, "PlaySound", "Win.WAV");
                Call(form, "PlaySound", "Loss.WAV");
                // With every player busy, the sound is dropped rather than replacing one already
                // started.
                Assert.DoesNotContain(players, p => p.FileName.EndsWith("Loss.WAV"));
            }
        }

        [Fact]
        public void NewGameResetsTheCountersAndTheMessageTimerBringsTheShipIn()
        {
            using (var form = Open())
            {
                Set(form, "mintBoat", 1);
                Set(form, "mintScore", 120);
                Set(form, "mintLevel", 2);
                Key(form, Keys.F2);
                // F2 resets lives to 3, score to 0 and level to 1, whatever values were there
                // before.
                Assert.Equal(new[] { 3, 0, 1 }, new[] { Field<int>(form, "mintBoat"), Field<int>(form, "mintScore"), Field<int>(form, "mintLevel") });
                var message = Field<Label>(form, "lblMessage");
                Assert.True(message.Visible);
                Assert.Equal("准备开始新游戏！", message.Text);
                Assert.True(Played(form, "Start.WAV"));
                // The ship stays down after F2; only the timMessage tick below brings it in and
                // turns that timer off.
                Assert.Equal(0, Field<CBoat>(form, "Boat").StatusBoat);
                Assert.True(Field<Timer>(form, "timMessage").Enabled);

                Tick(form, "timMessage");
                Assert.False(message.Visible);
                Assert.Equal(1, Field<CBoat>(form, "Boat").StatusBoat);
                Assert.False(Field<Timer>(form, "timMessage").Enabled);
            }
        }

        [Fact]
        public void ArrowsMoveTheShipWhileHeldAndLeftWinsOverRight()
        {
            using (var form = Open())
            {
                var boat = NewGame(form);
                int x = boat.PointBoat.X;
                Key(form, Keys.Left);
                Tick(form, "timMove");
                // Each tick with Left held moves the ship 5 px.
                Assert.Equal(x - 5, boat.PointBoat.X);
                KeyUp(form, Keys.Left);
                Tick(form, "timMove");
                // After KeyUp the ship stays put.
                Assert.Equal(x - 5, boat.PointBoat.X);
                Key(form, Keys.Right);
                Tick(form, "timMove");
                // Right moves it 5 px back, to where it started.
                Assert.Equal(x, boat.PointBoat.X);
                Key(form, Keys.Left);
                // Right has had no KeyUp, so both arrows are held here, and the ship still moves
                // left.
                Tick(form, "timMove");
                Assert.Equal(x - 5, boat.PointBoat.X);
            }
        }

        [Fact]
        public void BombsDropWithZXCSinkEachTickAndRetirePastTheBottom()
        {
            using (var form = Open())
            {
                var boat = NewGame(form);
                Key(form, Keys.Z);
                Key(form, Keys.X);
                Key(form, Keys.C);
                // Each key takes the next free slot, leaving two of the five free.
                Assert.Equal(new[] { 1, 1, 1, 0, 0 }, boat.StatusBullet);
                Assert.True(Played(form, "SHOT.WAV"));
                int y = boat.PointBullet[0].Y;
                Tick(form, "timMove");
                Assert.True(boat.SpeedBullet > 0);
                // A positive SpeedBullet is added to Y each tick, so bombs move down the field.
                Assert.Equal(y + boat.SpeedBullet, boat.PointBullet[0].Y);
                for (int i = 0; i < 200 && boat.StatusBullet[0] == 1; i++)
                    Tick(form, "timMove");
                // Once past the bottom of picGame every slot is freed, as the check that follows
                // confirms.
                Assert.Equal(new int[5], boat.StatusBullet);
                Assert.True(boat.PointBullet[0].Y > Field<PictureBox>(form, "picGame").Height);
            }
        }

        // Drops a middle bomb onto a submarine of type 1 (20 points) placed where the bomb sinks next.
        static CEnemy Hit(frmGame form, CBoat boat)
        {
            Key(form, Keys.C);
            // Taken as the first busy slot, so a caller must have no other bomb in flight.
            int slot = Array.IndexOf(boat.StatusBullet, 1);
            // After one tick the bomb sits at the submarine's top edge and 10 px in from its left,
            // inside the 5 px margin that IsAim requires.
            var enemy = Submarine(form, new Point(boat.PointBullet[slot].X - 10, boat.PointBullet[slot].Y + boat.SpeedBullet));
            Tick(form, "timMove");
            return enemy;
        }

        [Fact]
        public void HittingASubmarineSinksItScoresAndReachingFiveHundredRaisesTheLevel()
        {
            using (var form = Open())
            {
                var boat = NewGame(form);
                // 480 plus the 20 points of a type 1 submarine gives 500, the end of level 1.
                Set(form, "mintScore", 480);
                var enemy = Hit(form, boat);
                Assert.Equal(0, enemy.StatusBoat);
                // The bomb that hits is used up.
                Assert.Equal(new int[5], boat.StatusBullet);
                Assert.Equal(500, Field<int>(form, "mintScore"));
                Assert.True(Played(form, "BZ.WAV"));
                Assert.Equal(2, Field<int>(form, "mintLevel"));
                Assert.EndsWith("Count:500  Level:2", Field<Label>(form, "lblStatus").Text);
                Assert.Equal("恭喜！准备进入第2关", Field<Label>(form, "lblMessage").Text);
                Assert.True(Played(form, "Win.WAV"));
            }
        }

        [Fact]
        public void LevelNEndsAtFiveHundredTimesN()
        {
            using (var form = Open())
            {
                var boat = NewGame(form);
                Set(form, "mintLevel", 2);
                Set(form, "mintScore", 960);
                // At level 2, 960 + 20 = 980 stays below 500 × 2 = 1000, so the level holds.
                Hit(form, boat);
                Assert.Equal(2, Field<int>(form, "mintLevel"));
                Hit(form, boat);
                Assert.Equal(1000, Field<int>(form, "mintScore"));
                // The second hit makes exactly 1000, which moves the game to level 3.
                Assert.Equal(3, Field<int>(form, "mintLevel"));
            }
        }

        [Fact]
        public void MinesRiseAndCostLivesUntilTheGameIsOver()
        {
            using (var form = Open())
            {
                var boat = NewGame(form);
                // Directly under the ship, so the mine it launches rises toward the hull.
                var enemy = Submarine(form, new Point(boat.PointBoat.X, 200));
                for (int i = 0; i < 200 && enemy.StatusBullet == 0; i++)
                    Tick(form, "timLoad");
                // A mine starts at the submarine's horizontal centre.
                Assert.Equal(enemy.PointBoat.X + enemy.SizeBoat.Width / 2, enemy.PointBullet.X);
                int y = enemy.PointBullet.Y;
                Tick(form, "timMove");
                Assert.Equal(y + enemy.SpeedBullet, enemy.PointBullet.Y);
                // A negative SpeedBullet means mines move up the field.
                Assert.True(enemy.SpeedBullet < 0);

                var message = Field<Label>(form, "lblMessage");
                // Each of the three hits costs one life and shows its own message; the ship comes
                // back after timMessage ticks, and a fourth hit ends the game.
                foreach (string expected in new[] { "还有2个战艇，加油！", "还有1个战艇，加油！", "还有最后一个战艇，顶住呀！" })
                {
                    int lives = Field<int>(form, "mintBoat");
                    MineUnder(form, enemy, boat);
                    Assert.Equal(lives - 1, Field<int>(form, "mintBoat"));
                    Assert.Equal(expected, message.Text);
                    Assert.Equal(0, boat.StatusBoat);
                    // A ship that is down loses no more lives.
                    MineUnder(form, enemy, boat);
                    Assert.Equal(lives - 1, Field<int>(form, "mintBoat"));
                    // One tick brings a downed ship back while lives remain.
                    Tick(form, "timMessage");
                    Assert.Equal(1, boat.StatusBoat);
                }
                MineUnder(form, enemy, boat);
                Assert.Equal("胜败乃兵家常事，按F2重来。", message.Text);
                Assert.True(Played(form, "Loss.WAV"));
                Assert.Equal(0, boat.StatusBoat);
                // After the game is over timMessage stays off, so no tick would bring the ship
                // back.
                Assert.False(Field<Timer>(form, "timMessage").Enabled);
            }
        }

        // Launches the submarine's mine and puts it just below the ship's keel, then ticks.
        static void MineUnder(frmGame form, CEnemy enemy, CBoat boat)
        {
            // AddBullet launches the mine, then its position is overwritten: X + 20 keeps a 13 px
            // mine inside the 64 px hull, and Y at the keel is the lowest point IsAim accepts.
            enemy.AddBullet();
            enemy.PointBullet = new Point(boat.PointBoat.X + 20, boat.PointBoat.Y + boat.SizeBoat.Height);
            Tick(form, "timMove");
        }

        [Fact]
        public void F3PausesAndResumesTheThreeTimers()
        {
            using (var form = Open())
            {
                var timers = new[] { Field<Timer>(form, "timMove"), Field<Timer>(form, "timLoad"), Field<Timer>(form, "timMessage") };
                Key(form, Keys.F3);
                // One F3 stops all three timers.
                Assert.DoesNotContain(timers, t => t.Enabled);
                Assert.Equal("游戏暂停，继续请按F3", Field<Label>(form, "lblMessage").Text);
                Key(form, Keys.F3);
                // A second F3 turns all three back on, timMessage included, even though it was off
                // before the pause.
                Assert.All(timers, t => Assert.True(t.Enabled));
                Assert.Equal("游戏继续...", Field<Label>(form, "lblMessage").Text);
            }
        }

        [Fact]
        public void AnUnhandledKeyShowsItsNameInTheTitleAndEscapeIsIgnored()
        {
            using (var form = Open())
            {
                Key(form, Keys.Escape);
                Assert.Equal("潜艇游戏V2.00", form.Text);
                Key(form, Keys.A);
                // The title shows the key's name as Keys formats it, here "A".
                Assert.Equal("A", form.Text);
            }
        }
    }
}
