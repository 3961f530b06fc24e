/*
 * A Windows Forms game loop in which the player's ship moves under the arrow keys and releases
 * bullets at enemy boats that cross the play area horizontally and launch mines of their own.
 * Three timers drive it. timLoad (500 ms) picks an enemy type and either spawns it into the
 * ten-slot arrEnemy pool or makes live enemies fire. timMove (50 ms) repaints the backdrop through
 * mgraphicsMap and then moves and collides everything. ShowMessage halts spawning and clears
 * mines, and timMessage later hides the message and revives the ship; score, ship count and level
 * are shared fields echoed by UpdateStatus.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WarShip
{
	public class frmGame : System.Windows.Forms.Form
	{
		private const string HELP="Z-左投弹 X-右投弹 F2-新游戏 F3-暂停 方向键-移动  ";
		private const long LEVELCOUNT=300;
		/// <summary>
		/// Level-up threshold is cumulative: level n advances once mintScore reaches 500*n, so 500
		/// total for level 2, 1000 for level 3.
		/// </summary>
		private const int BaseScore=500;
		/// <summary>
		/// Ships left; each mine hit subtracts one, and only a hit that takes it below zero ends
		/// the game, so starting at 3 the player survives three hits and loses on the fourth.
		/// </summary>
		private int mintBoat=0;
		private int mintScore=0;
		/// <summary>
		/// Raises mine speeds in SetEnemyData and shrinks GetEnemyType's draw range, making spawns
		/// more frequent.
		/// </summary>
		private int mintLevel=0;
		private Random mran=new Random();

		private System.Windows.Forms.PictureBox picEnemy8;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Timer timMove;
		private System.Windows.Forms.PictureBox picBoat;
		private System.Windows.Forms.PictureBox picBomb;
		private System.Windows.Forms.PictureBox picMine;
		private System.Windows.Forms.PictureBox picEnemy31;
		private System.Windows.Forms.PictureBox picEnemy11;
		/// <summary>
		/// StatusBoat 0 means inactive: MoveBoat skips the ship and its bullets, and mines cannot
		/// hit it.
		/// </summary>
		private CBoat Boat=new CBoat();
		/// <summary>
		/// Fixed pool of reusable enemy slots; timLoad_Tick treats a slot as free only when both
		/// its boat and its mine are inactive.
		/// </summary>
		private CEnemy[] arrEnemy=new CEnemy[10];

		private System.Windows.Forms.PictureBox picEnemy21;
		private System.Windows.Forms.PictureBox picEnemy12;
		private System.Windows.Forms.PictureBox picEnemy22;
		private System.Windows.Forms.PictureBox picEnemy32;
		private System.Windows.Forms.PictureBox picGame;
		private System.Windows.Forms.PictureBox picMap;
		private System.Windows.Forms.Timer timLoad;

		private System.Windows.Forms.PictureBox picEnemy42;

		private AxMediaPlayer.AxMediaPlayer ampSound1;
		private AxMediaPlayer.AxMediaPlayer ampSound2;
		private AxMediaPlayer.AxMediaPlayer ampSound3;
		private AxMediaPlayer.AxMediaPlayer ampSound4;
		private AxMediaPlayer.AxMediaPlayer ampSound5;
		private AxMediaPlayer.AxMediaPlayer ampSound8;
		private AxMediaPlayer.AxMediaPlayer ampSound6;
		private AxMediaPlayer.AxMediaPlayer ampSound7;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Timer timMessage;
        private PictureBox picFire0;
        private PictureBox picFire1;
        private PictureBox picFire2;
        private PictureBox picFire3;

		/// <summary>
		/// Players in search order for PlaySound, which takes the first one not currently playing.
		/// </summary>
		private AxMediaPlayer.AxMediaPlayer[] ampSound=new AxMediaPlayer.AxMediaPlayer[8];
		private Image[] arrFire=new Image[4];
        private PictureBox picFireGif;
		/// <summary>
		/// Graphics over picGame's own Image; every sprite is drawn into that bitmap and appears
		/// when picGame is refreshed.
		/// </summary>
		private System.Drawing.Graphics mgraphicsMap;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null;

		public frmGame()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components!=null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmGame));
            this.picGame = new System.Windows.Forms.PictureBox();
            this.picBoat = new System.Windows.Forms.PictureBox();
            this.picEnemy31 = new System.Windows.Forms.PictureBox();
            this.picEnemy11 = new System.Windows.Forms.PictureBox();
            this.picEnemy21 = new System.Windows.Forms.PictureBox();
            this.picBomb = new System.Windows.Forms.PictureBox();
            this.picEnemy42 = new System.Windows.Forms.PictureBox();
            this.picEnemy8 = new System.Windows.Forms.PictureBox();
            this.picEnemy12 = new System.Windows.Forms.PictureBox();
            this.picEnemy22 = new System.Windows.Forms.PictureBox();
            this.picEnemy32 = new System.Windows.Forms.PictureBox();
            this.picMine = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.timMove = new System.Windows.Forms.Timer(this.components);
            this.picFireGif = new System.Windows.Forms.PictureBox();
            this.picMap = new System.Windows.Forms.PictureBox();
            this.timLoad = new System.Windows.Forms.Timer(this.components);
            this.ampSound1 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound2 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound3 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound4 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound5 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound6 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound7 = new AxMediaPlayer.AxMediaPlayer();
            this.ampSound8 = new AxMediaPlayer.AxMediaPlayer();
            this.timMessage = new System.Windows.Forms.Timer(this.components);
            this.picFire0 = new System.Windows.Forms.PictureBox();
            this.picFire1 = new System.Windows.Forms.PictureBox();
            this.picFire2 = new System.Windows.Forms.PictureBox();
            this.picFire3 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound8)).BeginInit();
            this.SuspendLayout();
            // 
            // picGame
            // 
            this.picGame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.picGame.Image = ((System.Drawing.Image)(resources.GetObject("picGame.Image")));
            this.picGame.Location = new System.Drawing.Point(0, -1);
            this.picGame.Name = "picGame";
            this.picGame.Size = new System.Drawing.Size(510, 377);
            this.picGame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picGame.TabIndex = 0;
            this.picGame.TabStop = false;
            // 
            // picBoat
            // 
            this.picBoat.BackColor = System.Drawing.Color.White;
            this.picBoat.Image = ((System.Drawing.Image)(resources.GetObject("picBoat.Image")));
            this.picBoat.Location = new System.Drawing.Point(528, 29);
            this.picBoat.Name = "picBoat";
            this.picBoat.Size = new System.Drawing.Size(64, 26);
            this.picBoat.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBoat.TabIndex = 3;
            this.picBoat.TabStop = false;
            // 
            // picEnemy31
            // 
            this.picEnemy31.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy31.Image")));
            this.picEnemy31.Location = new System.Drawing.Point(544, 280);
            this.picEnemy31.Name = "picEnemy31";
            this.picEnemy31.Size = new System.Drawing.Size(63, 19);
            this.picEnemy31.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy31.TabIndex = 4;
            this.picEnemy31.TabStop = false;
            // 
            // picEnemy11
            // 
            this.picEnemy11.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy11.Image")));
            this.picEnemy11.Location = new System.Drawing.Point(536, 208);
            this.picEnemy11.Name = "picEnemy11";
            this.picEnemy11.Size = new System.Drawing.Size(64, 19);
            this.picEnemy11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy11.TabIndex = 5;
            this.picEnemy11.TabStop = false;
            // 
            // picEnemy21
            // 
            this.picEnemy21.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy21.Image")));
            this.picEnemy21.Location = new System.Drawing.Point(536, 240);
            this.picEnemy21.Name = "picEnemy21";
            this.picEnemy21.Size = new System.Drawing.Size(63, 17);
            this.picEnemy21.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy21.TabIndex = 6;
            this.picEnemy21.TabStop = false;
            // 
            // picBomb
            // 
            this.picBomb.Image = ((System.Drawing.Image)(resources.GetObject("picBomb.Image")));
            this.picBomb.Location = new System.Drawing.Point(464, 40);
            this.picBomb.Name = "picBomb";
            this.picBomb.Size = new System.Drawing.Size(10, 14);
            this.picBomb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBomb.TabIndex = 9;
            this.picBomb.TabStop = false;
            this.picBomb.Visible = false;
            // 
            // picEnemy42
            // 
            this.picEnemy42.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy42.Image")));
            this.picEnemy42.Location = new System.Drawing.Point(552, 312);
            this.picEnemy42.Name = "picEnemy42";
            this.picEnemy42.Size = new System.Drawing.Size(50, 50);
            this.picEnemy42.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy42.TabIndex = 14;
            this.picEnemy42.TabStop = false;
            // 
            // picEnemy8
            // 
            this.picEnemy8.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy8.Image")));
            this.picEnemy8.Location = new System.Drawing.Point(632, 320);
            this.picEnemy8.Name = "picEnemy8";
            this.picEnemy8.Size = new System.Drawing.Size(100, 30);
            this.picEnemy8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy8.TabIndex = 15;
            this.picEnemy8.TabStop = false;
            // 
            // picEnemy12
            // 
            this.picEnemy12.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy12.Image")));
            this.picEnemy12.Location = new System.Drawing.Point(616, 208);
            this.picEnemy12.Name = "picEnemy12";
            this.picEnemy12.Size = new System.Drawing.Size(64, 19);
            this.picEnemy12.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy12.TabIndex = 16;
            this.picEnemy12.TabStop = false;
            // 
            // picEnemy22
            // 
            this.picEnemy22.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy22.Image")));
            this.picEnemy22.Location = new System.Drawing.Point(616, 248);
            this.picEnemy22.Name = "picEnemy22";
            this.picEnemy22.Size = new System.Drawing.Size(63, 17);
            this.picEnemy22.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy22.TabIndex = 17;
            this.picEnemy22.TabStop = false;
            // 
            // picEnemy32
            // 
            this.picEnemy32.Image = ((System.Drawing.Image)(resources.GetObject("picEnemy32.Image")));
            this.picEnemy32.Location = new System.Drawing.Point(616, 288);
            this.picEnemy32.Name = "picEnemy32";
            this.picEnemy32.Size = new System.Drawing.Size(63, 19);
            this.picEnemy32.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picEnemy32.TabIndex = 18;
            this.picEnemy32.TabStop = false;
            // 
            // picMine
            // 
            this.picMine.Image = ((System.Drawing.Image)(resources.GetObject("picMine.Image")));
            this.picMine.Location = new System.Drawing.Point(488, 40);
            this.picMine.Name = "picMine";
            this.picMine.Size = new System.Drawing.Size(13, 13);
            this.picMine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picMine.TabIndex = 24;
            this.picMine.TabStop = false;
            this.picMine.Visible = false;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblMessage.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblMessage.Location = new System.Drawing.Point(-8, 352);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(520, 24);
            this.lblMessage.TabIndex = 29;
            this.lblMessage.Text = "按F2开始新游戏";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblStatus.ForeColor = System.Drawing.Color.Blue;
            this.lblStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblStatus.Image")));
            this.lblStatus.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblStatus.Location = new System.Drawing.Point(-5, 2);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(509, 19);
            this.lblStatus.TabIndex = 30;
            this.lblStatus.Text = "Boat:3 Count:0";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timMove
            // 
            this.timMove.Interval = 50;
            this.timMove.Tick += new System.EventHandler(this.timMove_Tick);
            // 
            // picFireGif
            // 
            this.picFireGif.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(235)))));
            this.picFireGif.Image = ((System.Drawing.Image)(resources.GetObject("picFireGif.Image")));
            this.picFireGif.Location = new System.Drawing.Point(632, 8);
            this.picFireGif.Name = "picFireGif";
            this.picFireGif.Size = new System.Drawing.Size(71, 100);
            this.picFireGif.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFireGif.TabIndex = 13;
            this.picFireGif.TabStop = false;
            this.picFireGif.Visible = false;
            // 
            // picMap
            // 
            this.picMap.Image = ((System.Drawing.Image)(resources.GetObject("picMap.Image")));
            this.picMap.Location = new System.Drawing.Point(552, 8);
            this.picMap.Name = "picMap";
            this.picMap.Size = new System.Drawing.Size(82, 138);
            this.picMap.TabIndex = 31;
            this.picMap.TabStop = false;
            // 
            // timLoad
            // 
            this.timLoad.Interval = 500;
            this.timLoad.Tick += new System.EventHandler(this.timLoad_Tick);
            // 
            // ampSound1
            // 
            this.ampSound1.Location = new System.Drawing.Point(584, 144);
            this.ampSound1.Name = "ampSound1";
            this.ampSound1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound1.OcxState")));
            this.ampSound1.Size = new System.Drawing.Size(286, 225);
            this.ampSound1.TabIndex = 32;
            // 
            // ampSound2
            // 
            this.ampSound2.Location = new System.Drawing.Point(544, 128);
            this.ampSound2.Name = "ampSound2";
            this.ampSound2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound2.OcxState")));
            this.ampSound2.Size = new System.Drawing.Size(240, 40);
            this.ampSound2.TabIndex = 33;
            // 
            // ampSound3
            // 
            this.ampSound3.Location = new System.Drawing.Point(536, 152);
            this.ampSound3.Name = "ampSound3";
            this.ampSound3.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound3.OcxState")));
            this.ampSound3.Size = new System.Drawing.Size(248, 40);
            this.ampSound3.TabIndex = 34;
            // 
            // ampSound4
            // 
            this.ampSound4.Location = new System.Drawing.Point(520, 168);
            this.ampSound4.Name = "ampSound4";
            this.ampSound4.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound4.OcxState")));
            this.ampSound4.Size = new System.Drawing.Size(248, 40);
            this.ampSound4.TabIndex = 35;
            // 
            // ampSound5
            // 
            this.ampSound5.Location = new System.Drawing.Point(536, 152);
            this.ampSound5.Name = "ampSound5";
            this.ampSound5.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound5.OcxState")));
            this.ampSound5.Size = new System.Drawing.Size(248, 40);
            this.ampSound5.TabIndex = 36;
            // 
            // ampSound6
            // 
            this.ampSound6.Location = new System.Drawing.Point(640, 160);
            this.ampSound6.Name = "ampSound6";
            this.ampSound6.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound6.OcxState")));
            this.ampSound6.Size = new System.Drawing.Size(152, 40);
            this.ampSound6.TabIndex = 37;
            // 
            // ampSound7
            // 
            this.ampSound7.Location = new System.Drawing.Point(520, 152);
            this.ampSound7.Name = "ampSound7";
            this.ampSound7.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound7.OcxState")));
            this.ampSound7.Size = new System.Drawing.Size(248, 40);
            this.ampSound7.TabIndex = 38;
            // 
            // ampSound8
            // 
            this.ampSound8.Location = new System.Drawing.Point(544, 176);
            this.ampSound8.Name = "ampSound8";
            this.ampSound8.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ampSound8.OcxState")));
            this.ampSound8.Size = new System.Drawing.Size(248, 40);
            this.ampSound8.TabIndex = 39;
            // 
            // timMessage
            // 
            this.timMessage.Interval = 3000;
            this.timMessage.Tick += new System.EventHandler(this.timMessage_Tick);
            // 
            // picFire0
            // 
            this.picFire0.Image = ((System.Drawing.Image)(resources.GetObject("picFire0.Image")));
            this.picFire0.Location = new System.Drawing.Point(16, 384);
            this.picFire0.Name = "picFire0";
            this.picFire0.Size = new System.Drawing.Size(45, 78);
            this.picFire0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFire0.TabIndex = 40;
            this.picFire0.TabStop = false;
            // 
            // picFire1
            // 
            this.picFire1.Image = ((System.Drawing.Image)(resources.GetObject("picFire1.Image")));
            this.picFire1.Location = new System.Drawing.Point(72, 384);
            this.picFire1.Name = "picFire1";
            this.picFire1.Size = new System.Drawing.Size(45, 78);
            this.picFire1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFire1.TabIndex = 41;
            this.picFire1.TabStop = false;
            // 
            // picFire2
            // 
            this.picFire2.Image = ((System.Drawing.Image)(resources.GetObject("picFire2.Image")));
            this.picFire2.Location = new System.Drawing.Point(136, 384);
            this.picFire2.Name = "picFire2";
            this.picFire2.Size = new System.Drawing.Size(45, 78);
            this.picFire2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFire2.TabIndex = 42;
            this.picFire2.TabStop = false;
            // 
            // picFire3
            // 
            this.picFire3.Image = ((System.Drawing.Image)(resources.GetObject("picFire3.Image")));
            this.picFire3.Location = new System.Drawing.Point(192, 384);
            this.picFire3.Name = "picFire3";
            this.picFire3.Size = new System.Drawing.Size(45, 78);
            this.picFire3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picFire3.TabIndex = 43;
            this.picFire3.TabStop = false;
            // 
            // frmGame
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(160)))), ((int)(((byte)(235)))));
            this.ClientSize = new System.Drawing.Size(810, 471);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.picFire3,
            this.picFire2,
            this.picFire1,
            this.picFire0,
            this.ampSound8,
            this.ampSound7,
            this.ampSound6,
            this.ampSound5,
            this.ampSound4,
            this.ampSound3,
            this.ampSound2,
            this.ampSound1,
            this.picBoat,
            this.picMap,
            this.lblMessage,
            this.picEnemy42,
            this.picEnemy32,
            this.picEnemy22,
            this.picEnemy12,
            this.picEnemy8,
            this.picEnemy21,
            this.picEnemy11,
            this.picEnemy31,
            this.picFireGif,
            this.picBomb,
            this.lblStatus,
            this.picMine,
            this.picGame});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmGame";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmGame";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmGame_KeyDown);
            this.Load += new System.EventHandler(this.frmGame_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmGame_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.ampSound1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ampSound8)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.Run(new frmGame());
		}

		private void frmGame_Load(object sender, System.EventArgs e)
		{
			// Must exist before the first timMove tick, which is why the timers are only enabled
			// at the end of Load.
			mgraphicsMap=Graphics.FromImage(this.picGame.Image);
			//
			Boat.ImageBoat=GetTransImage(this.picBoat.Image);
			Boat.SizeBoat=this.picBoat.Size;
			Boat.PointBoat=this.picBoat.Location;
			// Centres the ship horizontally on the form; Y is kept from picBoat's designer
			// location.
			Boat.PointBoat.X=this.Width/2;
			Boat.ImageBullet=this.picBomb.Image;
			Boat.SizeBullet=this.picBomb.Size;
			// MoveBoat walks these five slots, treating StatusBullet 1 as a live bullet.
			Boat.PointBullet=new Point[5];
			Boat.StatusBullet=new int[5];
			Boat.SpeedBullet=5;
			//
			for(int i=0;i<10;i++)
				arrEnemy[i]=new CEnemy();
			//
			this.ampSound1.Visible=false;
			// The players stay hidden and silent until PlaySound sets a FileName and calls Play.
			ampSound1.AutoStart=false;
			this.ampSound2.Visible=false;
			ampSound2.AutoStart=false;
			this.ampSound3.Visible=false;
			ampSound3.AutoStart=false;
			this.ampSound4.Visible=false;
			ampSound4.AutoStart=false;
			this.ampSound5.Visible=false;
			ampSound5.AutoStart=false;
			this.ampSound6.Visible=false;
			ampSound6.AutoStart=false;
			this.ampSound7.Visible=false;
			ampSound7.AutoStart=false;
			this.ampSound8.Visible=false;
			ampSound8.AutoStart=false;
			ampSound[0]=ampSound1;
			ampSound[1]=ampSound2;
			ampSound[2]=ampSound3;
			ampSound[3]=ampSound4;
			ampSound[4]=ampSound5;
			ampSound[5]=ampSound6;
			ampSound[6]=ampSound7;
			ampSound[7]=ampSound8;
			//
			arrFire[0]=GetTransImage(this.picFire0.Image);
			arrFire[1]=GetTransImage(this.picFire1.Image);
			arrFire[2]=GetTransImage(this.picFire2.Image);
			arrFire[3]=GetTransImage(this.picFire3.Image);
			//
			mintBoat=3;
			mintScore=0;
			mintLevel=1;
			UpdateStatus();
			//
			this.Text="潜艇游戏V2.00";
			// Sizes the window to the game picture plus one message-label height, replacing the
			// designer's ClientSize.
			this.picGame.Location=new Point(0,0);
			this.Size=this.picGame.Size;
			this.Height+=this.lblMessage.Height;
			//
			this.timMessage.Enabled=false;
			// timMove runs at once, but the ship stays inactive until a timMessage tick, started
			// by F2 through ShowMessage or by resuming with F3.
			this.timMove.Enabled=true;
			this.timLoad.Enabled=true;
			//
			Boat.StatusBoat=0;
		}


		/// <summary>
		/// Reinitialises a pooled enemy as a live boat of the given type with speed 2 to 7 (Next's
		/// upper bound is exclusive), a random Y from 100 to 329, and an inactive mine.
		/// </summary>
		private void SetEnemyData(CEnemy enemy,int type)
		{
			enemy.StatusBoat=1;
			enemy.SpeedBoat=mran.Next(2,8);
			switch(type)
			{
				case 1:	//L1
					enemy.ImageBoat=GetTransImage(this.picEnemy11.Image);
					enemy.SizeBoat=this.picEnemy11.Size;
					// Odd types start just off the left edge with positive speed; the even types
					// and 8 start at picGame's right edge with the speed negated.
					enemy.PointBoat.X=-enemy.SizeBoat.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=20;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					// Integer division keeps mine speed stepwise: type 1 at level 7 gets -(7/3+2)
					// = -4, while the other types use level/5, so type 8 at level 10 gets -(2+4) =
					// -6.
					enemy.SpeedBullet=-(mintLevel/3+2);
					break;
				case 2: //R1
					enemy.ImageBoat=GetTransImage(this.picEnemy12.Image);
					enemy.SizeBoat=this.picEnemy12.Size;
					enemy.SpeedBoat=-enemy.SpeedBoat;
					enemy.PointBoat.X=this.picGame.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=20;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+2);
					break;
				case 3: //L2
					enemy.ImageBoat=GetTransImage(this.picEnemy21.Image);
					enemy.SizeBoat=this.picEnemy21.Size;
					enemy.PointBoat.X=-enemy.SizeBoat.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=30;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+3);
					break;
				case 4: //R2
					enemy.ImageBoat=GetTransImage(this.picEnemy22.Image);
					enemy.SizeBoat=this.picEnemy22.Size;
					enemy.SpeedBoat=-enemy.SpeedBoat;
					enemy.PointBoat.X=this.picGame.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=30;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+3);
					break;
				case 5: //L3
					enemy.ImageBoat=GetTransImage(this.picEnemy31.Image);
					enemy.SizeBoat=this.picEnemy31.Size;
					enemy.PointBoat.X=-enemy.SizeBoat.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=50;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+4);
					break;
				case 6: //R3
					enemy.ImageBoat=GetTransImage(this.picEnemy32.Image);
					enemy.SizeBoat=this.picEnemy32.Size;
					enemy.SpeedBoat=-enemy.SpeedBoat;
					enemy.PointBoat.X=this.picGame.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=50;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+4);
					break;
				case 8: //R4
					enemy.ImageBoat=GetTransImage(this.picEnemy42.Image);
					enemy.SizeBoat=this.picEnemy42.Size;
					enemy.SpeedBoat=-enemy.SpeedBoat;
					enemy.PointBoat.X=this.picGame.Width;
					enemy.PointBoat.Y=mran.Next(100,330);
					enemy.Score=100;
					//Mine
					enemy.StatusBullet=0;
					enemy.ImageBullet=GetTransImage(this.picMine.Image);
					enemy.SizeBullet=this.picMine.Size;
					enemy.SpeedBullet=-(mintLevel/5+4);
					break;
			}
		}
		private void UpdateStatus()
		{
			// Called after every change to score, level or ship count so the status line stays in
			// step.
			this.lblStatus.Text=HELP+"Boat:"+mintBoat.ToString()+"  Count:"+mintScore.ToString()+"  Level:"+mintLevel.ToString();
		}
		/// <summary>
		/// Works on a Bitmap copy, treats the pixel at (1,1) as the background colour and makes
		/// every pixel of that colour transparent; the source image needs to be at least 2x2.
		/// </summary>
		private Image GetTransImage(Image image)
		{
			Bitmap bg=new Bitmap(image);
			Color bgc=bg.GetPixel(1,1);
			bg.MakeTransparent(bgc);
			return bg;
		}
		private void SetTransImage(Image image)
		{
			Bitmap bg=new Bitmap(image);
			Color bgc=bg.GetPixel(1,1);
			bg.MakeTransparent(bgc);
		}
		/// <summary>
		/// Maps the draw to types: 1-10 gives 1, 11-20 gives 2, 21-25 gives 3, 26-30 gives 4, 31
		/// gives 5, 32 gives 6, 34 gives 8, and anything else gives 0.
		/// </summary>
		private int GetEnemyType()
		{
			int type=0;
			// Draws 1..54-mintLevel. At level 1 that is 53 values, and 33 of them (1-32 and 34)
			// yield an enemy. Each level removes one empty value, so spawns grow more frequent.
			// Value 33 never spawns, and no value gives type 7. From level 53 the draw is always 1.
			int draw=mran.Next(1,Math.Max(2,55-mintLevel));
			if(draw>=1 && draw<=10)
                type=1;
			else if(draw<=20)
				type=2;
			else if(draw<=25)
				type=3;
			else if(draw<=30)
				type=4;
			else if(draw==31)
				type=5;
			else if(draw==32)
				type=6;
			else if(draw==34)
			{
				type=8;
				// Through level 5 a draw of 34 becomes type 2, so type 8 first appears at level 6.
				if(mintLevel<=5)
					type=2;
			}
			else
				type=0;//No Enemy
			return type;
		}

		/// <summary>
		/// Left and Right set flags that stay on until KeyUp clears them; Z, X and C play the shot
		/// sound only when Boat.AddBullet returns true.
		/// </summary>
		private void frmGame_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode.ToString())
			{
				case "Left":
					this.Boat.IsLeft=true;
					break;
				case "Right":
					this.Boat.IsRight=true;
					break;
				case "Z":
					if(Boat.AddBullet("Left"))
						PlaySound("SHOT.WAV");
					break;
				case "X":
					if(Boat.AddBullet("Right"))
						PlaySound("SHOT.WAV");
					break;
				case "C":
					if(Boat.AddBullet("Middle"))
						PlaySound("SHOT.WAV");
					break;
				case "F2":
					// Resets the counters only; enemies and mines already in play stay, and
					// ShowMessage's timMessage revives the ship because mintBoat is 3.
					mintBoat=3;
					mintScore=0;
					mintLevel=1;
					ShowMessage("准备开始新游戏！");
					PlaySound("Start.WAV");
					break;
				case "F3":
					// Pausing stops all three timers. Resuming also restarts timMessage, which
					// hides the label and, unless the game is over, reactivates the ship after 3000 ms.
					if(this.timMove.Enabled==true)
					{
						lblMessage.Visible=true;
						lblMessage.Text="游戏暂停，继续请按F3";
						this.timMove.Enabled=false;
						this.timLoad.Enabled=false;
						this.timMessage.Enabled=false;
					}
					else
					{
						lblMessage.Text="游戏继续...";
						this.timMove.Enabled=true;
						this.timLoad.Enabled=true;
						this.timMessage.Enabled=true;
					}
					break;
				case "Escape":
					// Returns before the default branch, so Escape leaves the title unchanged.
					return;
				default:
					// Any unhandled key's name is written to the title bar.
					this.Text=e.KeyCode.ToString();//Console
					break;
			}
		}
		/// <summary>
		/// 播放MP3音乐
		/// </summary>
		private void PlaySound(string filename)
		{
			// Scans the eight players in order and uses the first not in the mpPlaying state; when
			// all eight are busy, the sound is dropped.
			int i;
			for(i=0;i<8;i++)
				if(this.ampSound[i].PlayState!=MediaPlayer.MPPlayStateConstants.mpPlaying)
					break;
			if(i<8)
			{
				ampSound[i].FileName=Application.StartupPath+"\\"+filename;
				ampSound[i].Play();
			}
		}
		private void DrawCrash()
		{
			try
			{
				for(int i=0;i<4;i++)
				{
					// Draws the four fire frames in turn at the ship's position, calling DoEvents
					// between frames; any exception ends the sequence silently.
					mgraphicsMap.DrawImage(arrFire[i],new Rectangle(Boat.PointBoat,arrFire[i].Size));
					Application.DoEvents();
				}
			}
			catch
			{
			}
		}
		private void DrawCrash(Point point)
		{
			// Stamps the fire image into the game bitmap at the given point, sized to the
			// picFireGif control.
			mgraphicsMap.DrawImage(picFireGif.Image,new Rectangle(point,			this.picFireGif.Size));
		}
		/// <summary>
		/// 判断战舰是否被击中
		/// </summary>
		private int GetScoreIfAim(int i)
		{
			// Tests bullet slot i against each live enemy in array order; the first hit sinks that
			// boat, leaving its mine flying, and returns its Score, while 0 means no hit.
			int Score=0;
            for (int k = 0; k < 10; k++)
            {
                if (arrEnemy[k].StatusBoat == 1 && Boat.IsAim(i, arrEnemy[k].PointBoat, arrEnemy[k].SizeBoat))
                {
                    Score = arrEnemy[k].Score;
                    arrEnemy[k].StatusBoat = 0;
                    DrawCrash(arrEnemy[k].PointBoat);
                    break;
                }
            }//for enemy.i
			return Score;
		}
		private void MoveBoat()
		{
			// While the ship is down, its bullets are neither moved nor drawn.
			if(Boat.StatusBoat==0)
				return;
			Boat.UpdatePointBoat();
			mgraphicsMap.DrawImage(Boat.ImageBoat,new Rectangle(Boat.PointBoat,Boat.SizeBoat));
			for(int i=0;i<5;i++)
			{
				if(Boat.StatusBullet[i]==1)
				{
					Boat.UpdatePointBullet(i);
					mgraphicsMap.DrawImage(Boat.ImageBullet,new Rectangle(Boat.PointBullet[i],Boat.SizeBullet));
					int score=GetScoreIfAim(i);
					if(score>0)
					{
						mintScore+=score;
						Boat.StatusBullet[i]=0;
						UpdateStatus();
						PlaySound("BZ.WAV");
						// Crossing the threshold raises the level, and the break leaves the
						// remaining bullet slots unprocessed this tick.
						if(mintScore>=BaseScore*mintLevel)
						{
							mintLevel++;
                            ShowMessage("恭喜！准备进入第"+mintLevel.ToString() + "关");
							PlaySound("Win.WAV");
							break;
						}
					}
					// IsOutY receives the ship's bottom edge minus 10 and picGame's height as
					// limits; outside them the slot is freed.
					if(Boat.IsOutY(i,Boat.PointBoat.Y+Boat.SizeBoat.Height-10,this.picGame.Height))
						Boat.StatusBullet[i]=0;
				}
			}
		}

		/// <summary>
		/// 移动雷子弹
		/// </summary>
		private void MoveEnemy()
		{
			// Boat and mine move independently, so a mine keeps travelling after its boat has left
			// the screen or been sunk.
			foreach(CEnemy enemy in arrEnemy)
			{
				if(enemy.StatusBoat==1)
				{
					enemy.UpdatePointBoat();
					mgraphicsMap.DrawImage(enemy.ImageBoat,new Rectangle(enemy.PointBoat,enemy.ImageBoat.Size));
					if(enemy.IsOutX(0,this.picGame.Width))
						enemy.StatusBoat=0;
				}
				if(enemy.StatusBullet==1)
				{
					enemy.UpdatePointBullet();
					mgraphicsMap.DrawImage(enemy.ImageBullet,new Rectangle(enemy.PointBullet,enemy.SizeBullet));
					// Setting the ship inactive means no other mine can hit it before the revival;
					// the break also skips the remaining enemies for this tick.
					if(Boat.StatusBoat!=0 && enemy.IsAim(Boat.PointBoat,Boat.SizeBoat))
					{
						mintBoat--;
						//Play
						this.PlaySound("BZ.WAV");
						DrawCrash(Boat.PointBoat);
						Boat.StatusBoat=0;
						// From 3 ships, hits leaving 2 or 1 show the remaining count, 0 shows the
						// last-ship message, and -1 shows game over without ShowMessage, so
						// timMessage is not started and, being negative, would not revive the ship
						// anyway.
						if(mintBoat>0)
							this.ShowMessage("还有"+mintBoat.ToString()+"个战艇，加油！");
						else if(mintBoat==0)
                            this.ShowMessage("还有最后一个战艇，顶住呀！");
						else
						{
							lblMessage.Visible=true;
							lblMessage.Text="胜败乃兵家常事，按F2重来。";
							UpdateStatus();
							Boat.StatusBoat=0;
							this.PlaySound("Loss.WAV");
						}
						break;
					}
					if(enemy.IsOutY(Boat.PointBoat.Y+Boat.SizeBoat.Height-10,this.picGame.Height))
						enemy.StatusBullet=0;
				}
			}//foreach enemy
		}

		private void frmGame_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode.ToString())
			{
				case "Left":
					this.Boat.IsLeft=false;
					break;
				case "Right":
					this.Boat.IsRight=false;
					break;
			}
		}

		/// <summary>
		/// Order matters: Refresh first shows the previous frame from the bitmap, then the backdrop
		/// is redrawn and the ship and enemies are painted over it. Any exception is swallowed, so
		/// it never leaves the Tick handler.
		/// </summary>
		private void timMove_Tick(object sender, System.EventArgs e)
		{
			try
			{
				this.picGame.Refresh();
				this.mgraphicsMap.DrawImage(this.picMap.Image,0,0,picMap.Image.Width,picMap.Image.Height);
				MoveBoat();
				MoveEnemy();
			}
			catch
			{//Throw Anything
			}
		}

		private void timLoad_Tick(object sender, System.EventArgs e)
		{
			// A type-0 draw skips the whole tick, so live enemies do not fire either.
			int type=GetEnemyType();
			if(type==0)//No Enemy
				return;
			for(int i=0;i<10;i++)
			{
				// Example: with slots 0 and 1 live and slot 2 free, enemies 0 and 1 get AddBullet,
				// the new enemy goes into slot 2, and slots 3 to 9 are untouched; with no free
				// slot, every live boat fires.
				if(arrEnemy[i].StatusBoat==0 && arrEnemy[i].StatusBullet==0)
				{
					SetEnemyData(arrEnemy[i],type);
					break;
				}
				else if(arrEnemy[i].StatusBoat==1)
					arrEnemy[i].AddBullet();
			}
		}

		private void ShowMessage(string message)
		{
			// Only spawning stops; timMove keeps boats moving while the message shows, until
			// timMessage re-enables timLoad.
			this.timLoad.Enabled=false;
			this.lblMessage.Visible=true;
			lblMessage.Text=message;
			UpdateStatus();
			foreach(CEnemy enemy in arrEnemy)//put off enemy.
			{
				// ImageBoat is null only for slots never set up, so every enemy that has spawned
				// loses its mine.
				if(enemy.ImageBoat!=null)
					enemy.StatusBullet=0;
			}
			this.timMessage.Enabled=true;
		}

		private void timMessage_Tick(object sender, System.EventArgs e)
		{
			// Runs once per message, then turns itself off and restarts movement and spawning.
			// After the last ship is lost it stays down until F2.
			if(mintBoat>=0)
				Boat.StatusBoat=1;
			this.lblMessage.Visible=false;
			this.timMessage.Enabled=false;
			this.timMove.Enabled=true;
			this.timLoad.Enabled=true;
		}

		private void DrawCrash(Point point,PictureBox pic)
		{
			// Shows an effect by moving and revealing a control rather than drawing into the game
			// bitmap.
			pic.Location=point;
			pic.Visible=true;
		}

	}
}
