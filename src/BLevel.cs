/*
 * Holds the layout and per-frame logic of the current level as static state shared by the whole
 * game. LoadLevel accepts a level number, clears the shared lists of enemies, fans, magnets and
 * power-ups, and refills them with that level's objects. UpdateLevel runs each frame: it moves
 * magnets and fans when its flag is set, moves enemies, and bounces the ball off them. A hit can
 * spawn a random power-up, which moves from waiting to active to expired. DrawLevel draws the same
 * lists, so LoadLevel must run first, and left and right must be assigned before any power-up's
 * waiting time runs out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Beach_Paddle
{
    //class BLevel
    //This class defines the characteristics of the game when they are loaded
    class BLevel
    {
        /// <summary>
        /// The stay-still and disappear times add up to the appear time: 1.75 + 0.25 = 2.
        /// </summary>
        public const float GIRL_STARTOF_APPEAR_TIME = 2;
        public const float GIRL_STARTOF_STAYSTILL_TIME = 1.75f;
        public const float GIRL_STARTOF_DISAPPEAR_TIME = 0.25f;
        /// <summary>
        /// Start and end share x = 540, so the path between them is purely vertical, 720 units from
        /// y = 720 up to y = 0. These are static fields that are not readonly, so assigning one
        /// changes it for every later level.
        /// </summary>
        public static Vector2 GIRL_START_POSITION = new Vector2(540, 720);
        public static Vector2 GIRL_END_POSITION = new Vector2(540, 0);
        
        /// <summary>
        /// LoadLevel sets this to -1 before it checks its argument, so after a call with a number
        /// outside 0..24 it reads -1; otherwise it equals the argument. Level 0 is accepted and
        /// gets the default layout in the switch.
        /// </summary>
        public static int number; //number of the Level from 1-24 (0 is for the starting paddle screen
        /// <summary>
        /// Filled once by the static constructor; index i holds the title for level i, and the
        /// array has 26 slots so indices 0 through 25 can all be written.
        /// </summary>
        public static string[] name; //the names of all the levels (levels preceded by number
        /// <summary>
        /// LoadLevel resets this to 5 for every accepted level number; no case in the switch
        /// changes it.
        /// </summary>
        public static int max_score; //the score you must get in order to win the level
        public static BBall ball; //this holds a reference to the ball in the BGame class
        //these are clipping rectangle details
        public static int CBottom = 706;
        /// <summary>
        /// With these bounds the clip area spans x from 243 to 1036 (793 wide) and y from 14 to 706
        /// (692 high).
        /// </summary>
        public static int CTop = 14;
        public static int CRight = 1036;
        public static int CLeft = 243;

        //linked lists of enemies, fans, magnets and power ups
        public static LinkedList<BEnemy> enemies = new LinkedList<BEnemy>();
        /// <summary>
        /// The lists are static and shared, and LoadLevel clears all five before filling them, so
        /// only one level's objects exist at a time. A power-up sits in powerups while waiting to
        /// be collected and in actPowerups while its effect runs.
        /// </summary>
        protected static LinkedList<BFan> fans = new LinkedList<BFan>();
        protected static LinkedList<BMagnet> magnets = new LinkedList<BMagnet>();
        //PowerUps: if not acquired: powerups: if acquired, deduct time and move to  act powered
        protected static LinkedList<BPowerUp> powerups = new LinkedList<BPowerUp>();
        //EPowerUps: if the time of the powered type is over deactivate and move from active to nonactive power to powered
        protected static LinkedList<BPowerUp> actPowerups = new LinkedList<BPowerUp>();
        protected Vector2 girl_pos;
        protected double start_timer;
        protected bool st_flag;

        //graphical fields
        public static Texture2D score_box, cheer, referee_l, referee_r;
        public static SpriteBatch spriteBatch;
        //the left and right player's  paddle of this level
        public static BPaddle left;
        /// <summary>
        /// UpdateLevel reads the CBox of both paddles when a waiting power-up's delay has run out
        /// and the ball is not over it, so both must be set before then. leftHitLast decides which
        /// side gets a power-up that the ball itself collects.
        /// </summary>
        public static BPaddle right;
        //the bool left last hit making sure that one plaer does not get points for no reason
        public static bool leftHitLast=false;

        //protected constructor to avoid initializing objects
        protected BLevel()
        {}
        
        //initialize the level strings
        static BLevel()
        {
            // Runs once, before the first use of any static member; the 26 slots must exist before
            // InitLevelStrings writes indices 0 to 25.
            name = new string[26];
            InitLevelStrings();
        }
        //initialize the level strings
        public static void InitLevelStrings()
        {
            // Index 0 is written directly, then i counts from 1: name[i++] with i = 1 writes
            // name[1] and leaves i at 2. After the 24 numbered titles i is 25, which receives the
            // final entry, so each title's number prefix matches its index.
            int i = 1;
            name[0] = "Secret test level(BUG if u got here)";
            name[i++] = "1.Classic Paddle";
            name[i++] = "2.First Steps";
            name[i++] = "3.Welcome to the Beach";
            name[i++] = "4.I got Crabs";
            name[i++] = "5.Squeek-Squeek";
            name[i++] = "6.Bi-polar Attraction";
            name[i++] = "7.Slight Trouble";
            name[i++] = "8.Turbulent Times";
            name[i++] = "9.A Breezer";
            name[i++] = "10.Lucky 7";
            name[i++] = "11.Its Playtime";
            name[i++] = "12.Junk Pit";
            name[i++] = "13.The Happy Mob";
            name[i++] = "14.Symmetricity";
            name[i++] = "15.Turmoil!!!";
            name[i++] = "16.The Magnet Bar";
            name[i++] = "17.Getting Intense";
            name[i++] = "18.Symmetricity II";
            name[i++] = "19.Fans N' Magnets";
            name[i++] = "20.Anarchy";
            name[i++] = "21.Beach Paddle";
            name[i++] = "22.The Park";
            name[i++] = "23.Air pockets";
            name[i++] = "24.Dance to the death";
            name[i] = "Secret test level";
        }
        //method used from outside class to load each level with setting variables after every update
        public static void LoadLevel(int no, GameTime gt)
        {
            //throw the level to -1 when the number is out of range
            number = -1;
            // The accepted range is 0 to 24 inclusive. On rejection the method returns before the
            // clears below, so the objects from the previous call stay in the lists while number
            // reads -1.
            if (no < 0 || no > 24)
            {
                return;
            }
            number=no;
            //set max score to 5 by default
            max_score = 5;
            // Emptying all five lists first makes loading replace the previous layout instead of
            // adding to it; it also drops any waiting or active power-ups.
            fans.Clear();
            enemies.Clear();
            magnets.Clear();
            powerups.Clear();
            actPowerups.Clear();
            // Every object is added with AddFirst, so each list iterates in the reverse of the
            // order written in a case: the last line of a case is updated and drawn first. Each
            // constructor also receives gt, the current game time.
            switch(no)
            {
                // Level 1 adds nothing, so after the clears above UpdateLevel and DrawLevel have
                // no level objects to process.
                case 1:
                    break;
                case 2:
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(640, 180), 270, 360, gt));
                    break;
                case 3:
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(400, 180), 180, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(800, 520), 0, 360, gt));
                    break;
                case 4:
                    //immobile fan, two side crabs
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(400, 180), 270, 180, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(800, 360), 90, 180, gt));
                    fans.AddFirst(new BFan(new Vector2(640, 640), 90, 0, 1, 500, gt));
                    break;
                case 5:
                    //three orthogonal mobile squirrels
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(400, 180), 180, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(760, 480), 0, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(580, 220), 270, 200, gt));
                    break;
                case 6:
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(400, 180), 225, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(600, 480), 90, 180, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(800, 550), 45, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(620, 180), 270, 0, 1, 400, gt));
                    break;
                // Levels 7 and 21 place the same five enemies; level 21 adds two fans and two
                // magnets.
                case 7:
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(400,100),270,600,gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(800, 620), 90, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(500, 360), 180, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(600, 180), 0, 40, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(640, 500), 180, 40, gt));     
                    break;
                case 8:
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(400,180),180,400,gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(800,540), 0, 400,gt));
                    fans.AddFirst(new BFan(new Vector2(500, 500), 90, 180, 1, 400, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(860, 200), 270,180,3,400,gt));
                    break;
                case 9:
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(900,180),0,150,gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(300,180),180,150,gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(600,180),270,400,gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(650,580),90,400,gt));
                    fans.AddFirst(new BFan(new Vector2(500,500),90,0,1,400,gt));
                    fans.AddFirst(new BFan(new Vector2(780,500),90,0,1,400,gt));
                    break;
                // Level 17 reuses these seven enemies with the three cats shifted 20 units left
                // (570, 620, 670 become 550, 600, 650) and adds two fans.
                case 10:
                    //three cats moving from top down and bottom up, two squirrels, two diagonal crabs
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(570, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(620, 700), 90, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(670, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(500, 100), 315, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(700, 100), 225, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(300, 600), 135, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(950, 600), 45, 100, gt));
                   
                    break;
                case 11:
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(540, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(690, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(400, 80), 180, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(760, 640), 0, 360, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 320), 0, 360, 2, 300, gt));
                    break;
                // All six objects sit on x = 640 in mirrored pairs: fans at y 200 and 600 with
                // angles 0 and 180, and magnets at y 250 and 550 with angles 90 and 270, all
                // sharing the last two numbers.
                case 12:
                    //two starfish at the top, two fans, two magnets
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(480, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(740, 100), 270, 600, gt));
                    fans.AddFirst(new BFan(new Vector2(640, 200), 0, 360, 1, 170, gt));
                    fans.AddFirst(new BFan(new Vector2(640,600), 180, 360, 1, 170, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640,250), 90, 360, 1, 170, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 550), 270, 360, 1, 170, gt));

                    break;
                // Level 20 repeats these eight enemies exactly and adds one fan and two magnets.
                case 13:
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(410, 100), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(510, 200), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(510, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(410, 600), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(710, 100), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 200), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(710, 600), 90, 200, gt));
                    break;
                // The four starfish sit on the corners of a 100 by 100 square (x 580 to 680, y 300
                // to 400) with angles 0, 90, 180 and 270; level 18 reuses all eight enemies and
                // adds a fan and two magnets.
                case 14:
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(300, 100), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(400, 100), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(800, 600), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(900, 600), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(580, 300), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(680, 300), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(680, 400), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(580, 400), 270, 200, gt));
                    break;
                // Twelve enemies form three squares of four at x 560 and 660, stacked from y 100
                // to 600, each square listed corner by corner from top-left around to bottom-left.
                case 15:
                    //full of cats, squirrels, and crabs 100ms speed
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(560, 100), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(660, 100), 270, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(660, 200), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(560, 200), 90, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(560, 300), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(660, 300), 270, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(660, 400), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(560, 400), 90, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(560, 500), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(660, 500), 270, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(660, 600), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(560, 600), 90, 100, gt));
                    break;
                case 16:
                    //two cats, two crabs with two in the middle imbalanced magnets 
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(560, 300), 0, 260, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(660, 300), 90, 260, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(660, 400), 180, 260, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(560, 400), 270, 260, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 350), 90, 0, 1, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 400), 270, 0, 1, 200, gt));
                    break;
                case 17:
                    //three cats,2 squirels,2crabs with two fans
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(550, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(600, 700), 90, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(650, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(500, 100), 315, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(700, 100), 225, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(300, 600), 135, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(950, 600), 45, 100, gt));
                    fans.AddFirst(new BFan(new Vector2(450, 500), 90, 90, 1, 170, gt));
                    fans.AddFirst(new BFan(new Vector2(900, 500), 0, 90, 1, 170, gt));
                    break;
                case 18:
                    //crabs all around 100ms, four starfish around the fan at 200speed
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(300, 100), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(400, 100), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(800, 600), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(900, 600), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(580, 300), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(680, 300), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(680, 400), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(580, 400), 270, 200, gt));
                    fans.AddFirst(new BFan(new Vector2(670, 370), 0, 360, 3, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(350, 600), 135, 0, 1, 160, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(850, 100), 315, 0, 1, 160, gt));
                    break;
                // Level 23 repeats these three fans and three magnets and adds four enemies.
                case 19:
                    fans.AddFirst(new BFan(new Vector2(350, 100), 200, 0, 2, 240, gt));
                    fans.AddFirst(new BFan(new Vector2(900, 600), 20, 0, 2, 240, gt));
                    fans.AddFirst(new BFan(new Vector2(640, 400), 0, 360, 2, 240, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(350, 600), 160, 0, 3, 160, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(900, 100), 340, 0, 3, 160, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 350), 180, 360, 3, 160, gt));
                    break;
                case 20:
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(410, 100), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(510, 200), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(510, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(410, 600), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(710, 100), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 200), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(710, 600), 90, 200, gt));
                    fans.AddFirst(new BFan(new Vector2(640, 400), 0, 360, 3, 300, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(350, 600), 160, 60, 1, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(900, 100), 340, 60, 1, 200, gt));
                    break;
                case 21:
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(400, 100), 270, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(800, 620), 90, 600, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(500, 360), 180, 360, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(600, 180), 0, 40, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(640, 500), 180, 40, gt));
                    fans.AddFirst(new BFan(new Vector2(650, 100), 270, 0, 2, 220, gt));
                    fans.AddFirst(new BFan(new Vector2(650, 640), 90, 0, 2, 220, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(350, 600), 160, 60, 1, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(900, 100), 340, 60, 1, 200, gt));
                    break;
                // The starfish corners span x 500 to 720 and y 250 to 400, while the cat square (x
                // 580 to 680) and squirrel square (x 560 to 660) share y 300 to 400 and overlap 20
                // units apart.
                case 22:
                    //four starfishes, four cats and four squirrels at center, top and bottom fans
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(500, 250), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(720, 250), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(720, 400), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(500, 400),270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(580, 300), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(680, 300), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(680, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(580, 400), 0, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(560, 300), 180, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(660, 300), 270, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(660, 400), 0, 100, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(560, 400), 90, 100, gt));
                    fans.AddFirst(new BFan(new Vector2(650, 100), 270, 0, 2, 220, gt));
                    fans.AddFirst(new BFan(new Vector2(650, 640), 90, 0, 2, 220, gt));
                    break;
                case 23:
                    //three magnets
                    //four enemies
                    //three fans
                    fans.AddFirst(new BFan(new Vector2(350, 100), 200, 0, 2, 240, gt));
                    fans.AddFirst(new BFan(new Vector2(900, 600), 20, 0, 2, 240, gt));
                    fans.AddFirst(new BFan(new Vector2(640, 400), 0, 360, 2, 240, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(350, 600), 160, 0, 3, 160, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(900, 100), 340, 0, 3, 160, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(640, 350), 180, 360, 3, 160, gt));
                    enemies.AddFirst(new BEnemy(EType.starfish, new Vector2(720, 400), 180, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(500, 400), 270, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(580, 300), 90, 200, gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(680, 300), 180, 200, gt));
                    break;
                // The sixteen enemies form four squares with corners 100 apart, centred at
                // (460,150), (460,550), (760,150) and (760,550); each magnet sits 30 units right
                // of and 40 below one of those centres, for example (460,150) gives (490,190).
                case 24:
                    //4x4 square of enemies bouncing 150
                    //4 single magnets 90 degrees anti-clock wise, 200 speed
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(410, 100), 180, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(510, 100), 270, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(510, 200), 0, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(410, 200), 90, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(410, 500), 180, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(510, 500), 270, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(510, 600), 0, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(410, 600), 90, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(710, 100), 180, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(810, 100), 270, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(810, 200), 0, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.crab, new Vector2(710, 200), 90, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(710, 500), 180, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 500), 270, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(810, 600), 0, 150, gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(710, 600), 90, 150, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(490, 190), 180, 90, 3, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(490, 590), 90, 90, 3, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(790, 190), 270, 90, 3, 200, gt));
                    magnets.AddFirst(new BMagnet(new Vector2(790, 590), 0, 90, 3, 200, gt));
                    break;
                // Reached only for level 0, since levels 1 to 24 have their own cases and
                // LoadLevel has already returned for any other number.
                default:
                    enemies.AddFirst(new BEnemy(EType.starfish,new Vector2(512,192),270,384,gt));
                    enemies.AddFirst(new BEnemy(EType.squirrel, new Vector2(500, 192), 180, 384, gt));
                    enemies.AddFirst(new BEnemy(EType.crab,new Vector2(600,192),270,384,gt));
                    enemies.AddFirst(new BEnemy(EType.cat, new Vector2(480, 192), 270, 384, gt));
                    fans.AddFirst(new BFan(new Vector2(468, 500), 270, 0, 3, 200,gt));
                    magnets.AddFirst(new BMagnet(new Vector2(500, 200), 90, 180,3,400,gt));
                    break;
            }
        }
        
        /// <summary>
        /// Called per frame with the ball to act on. The flag gates only the magnet and fan loops;
        /// enemies and power-ups are updated whatever its value.
        /// </summary>
        public static void UpdateLevel(GameTime gt,BBall ball,bool flag)
        {
            if(flag)
            {
            //update the magnets gushing and attracting
            foreach (BMagnet magnet in magnets)
            {
                // Each magnet is updated first and then acts on the ball from its new state; the
                // fan loop below follows the same order.
                magnet.Update(gt);
                magnet.AttractBall(ball);
            }
            //update the fans gush moving and gushing
            foreach (BFan fan in fans)
            {
                fan.Update(gt);
                fan.GushBall(ball);
            }
            }
            //update the enemies moving and rotating
            foreach (BEnemy enemy in enemies)
            {
                // Enemies move before the collision test, so the test uses this frame's position,
                // and a shadow ball never triggers it.
                enemy.Update(gt);
                //check for collisions and get powerup could be random
                if (!ball.isShadow && enemy.IntersectThenChangeDir(ball))
                {
                    //random power up
                    int i = new Random().Next(12);
                    //only three or less power ups at any given time
                    if (powerups.Count + actPowerups.Count < 3)
                    {
                        // The random draw covers 0 to 11 and is cast straight to EPowerUp, and the
                        // new power-up is built from the enemy that was hit. The cap counts
                        // waiting and active power-ups together: with 2 waiting and 1 active, 2 +
                        // 1 = 3 is not below 3, so nothing is added.
                        BPowerUp bpow = BPowerUp.getObject((EPowerUp)i,enemy);
                        powerups.AddFirst(bpow);
                    }
                }
           }
            //update the power ups disappearing, activating and deactiuvating
            foreach (BPowerUp powerup in powerups)
            {
                // This loop only reads powerups; matched ones are copied into actPowerups and
                // taken out of powerups by the next loop, because removing from a LinkedList while
                // enumerating it with foreach throws InvalidOperationException.
                powerup.Update();
                // beforeTime counts down by elapsed game seconds, and collection is only checked
                // once it reaches zero or below. Example: a beforeTime of 1.0 with frames of about
                // 0.0167 s reaches zero after about 60 frames.
                powerup.beforeTime -= gt.ElapsedGameTime.TotalSeconds;
                //found in the world and not idented
                if (powerup.beforeTime <= 0)
                {
                    //picked up by the ball, the player who hit last gets the power up
                    if (ball.CBox.Intersects(powerup.powerBall.CBox))
                    {
                        // The ball has priority over the paddles: when it overlaps, the side
                        // recorded in leftHitLast receives the power-up and the paddle checks are
                        // skipped.
                        actPowerups.AddFirst(powerup);
                        powerup.ActivatePowerUp(leftHitLast);
                    }
                    //hit by paddles then active and find out which side it came from
                    else
                    {
                        // Left is tested before right, so a power-up touching both paddles goes to
                        // the left side (true); the right side passes false.
                        if (left.CBox.Intersects(powerup.powerBall.CBox))
                        {
                            actPowerups.AddFirst(powerup);
                            powerup.ActivatePowerUp(true);
                        }
                        else if (right.CBox.Intersects(powerup.powerBall.CBox))
                        {
                            actPowerups.AddFirst(powerup);
                            powerup.ActivatePowerUp(false);
                        }
                    }
                }
            }
            //remove all the acivated power ups
            foreach (BPowerUp active in actPowerups)
            {
                // Takes out of powerups the active ones still there, which are those activated in
                // the loop above; Contains skips power-ups already removed in earlier frames.
                if(powerups.Contains(active))
                powerups.Remove(active);
            }
            //deactivate the activated power ups
            //use only one list this time around
            BPowerUp expired = null;
            // A power-up activated this frame also loses time here in the same frame. Only the
            // first expired one in list order is kept, because removing inside the foreach would
            // throw; others at or below zero stay and are handled one per later frame. Example: if
            // two expire together, one is deactivated now and the other next frame. Since AddFirst
            // puts new activations at the front, the most recently activated of the expired ones
            // goes first.
            foreach (BPowerUp active in actPowerups)
            {
                active.timeLeft -= gt.ElapsedGameTime.TotalSeconds;
                if (active.timeLeft <= 0 && expired == null)
                {
                    active.DeActivatePowerUp();
                    expired = active;
                }
            }
            if (expired != null)
            {
                // Removing after the loop has ended keeps the enumeration valid; a deactivated
                // power-up is then in neither list and is no longer updated here.
                actPowerups.Remove(expired);
            }
        }

        /// <summary>
        /// Draws magnets, then fans, then enemies, then waiting power-ups; active power-ups in
        /// actPowerups are not drawn by this method.
        /// </summary>
        public static void DrawLevel()
        {
            foreach (BMagnet magnet in magnets)
            {
                magnet.Draw();
            }
            foreach (BFan fan in fans)
            {
                fan.Draw();
            }
            foreach (BEnemy enemy in enemies)
            {
                enemy.Draw();
            }
            foreach (BPowerUp powerup in powerups)
            {
                powerup.Draw();
            }
        }

        
    }
}
