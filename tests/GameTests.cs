using System;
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
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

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
            form.Show();
            return form;
        }

        static T Field<T>(frmGame form, string name) => (T)typeof(frmGame).GetField(name, Private).GetValue(form);

        static object Call(frmGame form, string name, params object[] args) => typeof(frmGame).GetMethod(name, Private).Invoke(form, args);

        static void Key(frmGame form, Keys key) => Call(form, "frmGame_KeyDown", form, new KeyEventArgs(key));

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
                for (int i = 0; i < 200 && enemies[0].StatusBoat == 0; i++)
                    Call(form, "timLoad_Tick", form, EventArgs.Empty);
                Assert.Equal(1, enemies[0].StatusBoat);
                int x = enemies[0].PointBoat.X;
                Call(form, "timMove_Tick", form, EventArgs.Empty);
                Assert.Equal(x + enemies[0].SpeedBoat, enemies[0].PointBoat.X);
            }
        }

        [Fact]
        public void SoundGoesToTheFirstFreePlayerAndIsDroppedWhenAllAreBusy()
        {
            using (var form = Open())
            {
                var players = Players(form);
                Key(form, Keys.F2);
                Assert.Equal(Application.StartupPath + "\\Start.WAV", players[0].FileName);
                Assert.Equal(MediaPlayer.MPPlayStateConstants.mpPlaying, players[0].PlayState);
                Call(form, "PlaySound", "BZ.WAV");
                Assert.EndsWith("BZ.WAV", players[1].FileName);
                for (int i = 2; i < 8; i++)
                    Call(form, "PlaySound", "Win.WAV");
                Call(form, "PlaySound", "Loss.WAV");
                Assert.DoesNotContain(players, p => p.FileName.EndsWith("Loss.WAV"));
            }
        }
    }
}
