/*
 * Serves display strings by key from an in-memory table filled with hard-coded English or Chinese
 * text. When Start runs, the component registers itself as the static Instance, sets the language
 * to English and fills the table for that language through PutValueInDictionary. Callers reach the
 * table through Instance and GetLocalizeTextByKey, passing a fallback that is returned for any
 * empty or unknown key. Until some component's Start has run, Instance is null and no table is
 * filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationText : MonoBehaviour {
		/// <summary>
		/// Each language has its own branch in PutValueInDictionary; a value with no branch would
		/// leave the table empty, so every lookup would return its fallback.
		/// </summary>
		public enum GameLanguage
		{
			Language_ZH,
			Language_EN
		}
	
		/// <summary>
		/// Start overwrites this with Language_EN before the table is filled, so a value chosen in
		/// the inspector does not change which strings are loaded.
		/// </summary>
		public GameLanguage CurLanguage;

		public TextAsset[] langaugeFiles;
		/// <summary>
		/// Shared handle returned by Instance. It is set in Start, so it stays null until then, and
		/// if several of these components run Start the last one to run replaces the earlier ones.
		/// </summary>
		private static LocalizationText m_local_text;
	
		/// <summary>
		/// Key-to-text table for the current language. It is filled once in Start and never
		/// cleared, so filling it again on the same component would hit keys that are already
		/// present.
		/// </summary>
		private Dictionary<string,string> dictionary = new Dictionary<string, string>();
		
	
		void  Start ()
		{ 
				   // Registered before the table is filled. Scripts whose Start runs earlier than
				   // this one see a null Instance, because nothing here sets an execution order.
				   m_local_text = this;

				
				CurLanguage = GameLanguage.Language_EN;
				// Fills the table synchronously, so once Start returns every key of the English
				// branch can be looked up.
				PutValueInDictionary(CurLanguage);
			
	
			
		}

			void LoadFile(TextAsset file)
			{
			}
				
		/// <summary>
		/// Adds each entry with Dictionary.Add, which throws ArgumentException on a key already
		/// present and leaves every later entry unadded. Keys must therefore be unique within a
		/// branch, and the method must run only once per component. The Chinese branch adds the
		/// same keys as the English one, so callers can use one key set whichever language is
		/// loaded.
		/// </summary>
		private void PutValueInDictionary(GameLanguage lan){
					if (lan == GameLanguage.Language_EN) {
							dictionary.Add ("ButtonPrizes", "Prizes");
							dictionary.Add ("ButtonShop", "Shop");
							dictionary.Add ("ButtonGrab", "Grab");
							dictionary.Add ("ButtonClaws", "Claws");
							dictionary.Add ("ButtonWheel", "Wheel");
							dictionary.Add ("Complete", "COMPLETE");
							dictionary.Add ("ComingSoon", "ComingSoon!");

							dictionary.Add ("ButtonView", "VIEW");

							dictionary.Add ("MyLevelPos", "You Are Here");

							dictionary.Add ("Jackpot", "JACKPOT");

							//---wheel---
							dictionary.Add ("ButtonSpin", "Spin!");
							// The '#' is stored as part of the text, and GetLocalizeTextByKey
							// returns it unchanged. The Chinese entry for this key has no '#', so
							// code that replaces the '#' leaves the Chinese text as it is.
							dictionary.Add ("ButtonFreeSpin", "# FREE SPINS!");
							dictionary.Add ("ButtonSell", "Sell");
							dictionary.Add ("ButtonUpgrade", "Upgrade");
							
							//----shop------
							dictionary.Add ("TitleShop", "Shop");
							dictionary.Add ("ButtonGems", "GEMS");
							dictionary.Add ("ButtonCoins", "COINS");
							dictionary.Add ("ButtonBoost", "BOOSTS");
							dictionary.Add ("BestDeal", "BEST DEAL");
							dictionary.Add ("MostPopular", "Most Popular");
							//----settings-----
							dictionary.Add ("TitleSet", "SETTINGS");
							dictionary.Add ("Music", "MUSIC");
							dictionary.Add ("Sound", "SOUND");
							dictionary.Add ("Notification", "NOTIFICATIONS");
							dictionary.Add ("GrapMode", "DOUBLE TAP GRAB");
							dictionary.Add ("ButtonON", "ON");
							dictionary.Add ("ButtonOFF", "OFF");
							//---quit-----
							dictionary.Add ("TitleQuit", "QUIT");
							dictionary.Add ("ButtonYes", "YES");
							dictionary.Add ("ButtonNo", "NO");
							dictionary.Add ("SureQuit", "Sure you want to quit the game?");
							//---buy-----
							dictionary.Add ("ButtonBuy", "Buy!");
							dictionary.Add ("DontShowAgain", "Don't show again?");
							dictionary.Add ("ExtandBoost", "EXTEND BOOST!");
							dictionary.Add ("ButtonOk", "OK");
							//---machinesuccess----
							dictionary.Add ("ButtonSpinAgain", "SPIN AGAIN");
							dictionary.Add ("TitleWin", "YOU WIN!");
							dictionary.Add ("TitlePrizeLine", "PrizeLine");
							dictionary.Add ("SellClaw", "SELL CLAW");
							dictionary.Add ("ButtonShare", "Share");
							//---level up----
							dictionary.Add ("LevelUp", "LEVEL UP!");
							dictionary.Add ("LevelReward", "YOU WIN!!");
							//claws
							dictionary.Add ("TitleAttribute", "Attribute");
							dictionary.Add ("ButtonExchange", "EXCHANGE");

							//----mission
							dictionary.Add ("TitleMission", "MISSIONS");
							dictionary.Add ("MissionReward", "Reward");
							dictionary.Add ("ButtonSkip", "SKIP");

							//mystery box
							dictionary.Add ("TitleMystery", "YOU WIN!");
							dictionary.Add ("ButtonGet", "GET");
							//----login
							dictionary.Add ("TitleLoginReward", "LOYALTY BONUS");
							dictionary.Add ("Today", "Today");
							dictionary.Add ("Tomorrow", "Tomorrow");
							// Day labels use the key pattern "Day" plus a number from 1 to 5. A
							// lookup such as "Day6" has no entry and returns the caller's
							// fallback.
							dictionary.Add ("Day1", "1 Day");
							dictionary.Add ("Day2", "2 Day");
							dictionary.Add ("Day3", "3 Day");
							dictionary.Add ("Day4", "4 Day");
							dictionary.Add ("Day5", "5 Day");
							//-----tutorial-------
							dictionary.Add ("TutorialWelcome", "WELCOME!");
							dictionary.Add ("WelcomeDetail", "Let's get started! TAP the PLAY button below.");
							dictionary.Add ("TutorialBonusCoins", "Bonus Coins!");
							dictionary.Add ("MachineBonusDetail", "Collect your Coins before you start playing!");
						dictionary.Add ("LimitedBonusDetail", "You have some bonus COINS to collect!");
							dictionary.Add ("TutorialGrap0", "Grab that cat!");
							dictionary.Add ("Grap0Detail", "Tap the Grap button and collect your first prize!");
							dictionary.Add ("TutorialGrap1", "Good Job!");
							dictionary.Add ("Grap1Detail", "TAP the GRAB button and collect that cat!");
							dictionary.Add ("TutorialJoystick0", "Claw Control");
							dictionary.Add ("Joystick0Detail", "Let's collect more Prizes! DRAG the joystick to move the Claw.");
						 dictionary.Add ("TutorialJoystick", "Grab Grouchy!");
							dictionary.Add ("JoystickDetail", "Move the claw above the glowing cat.");
							dictionary.Add ("TutorialPrizeLine0", "Nice Grab!");
								dictionary.Add ("PrizeLine0Detail", "There are manyPrizes to collect.Complete sets of Prizes to earn cool bonuses!");
								dictionary.Add ("TutorialPrizeLine1", "Great Work!");
								dictionary.Add ("PrizeLine1Detail", "Keep collecting Prizes to earn better bonuses.You may even discover new machines!");
					 		dictionary.Add ("TutorialPrizeLine2", "Rank Up!");
								dictionary.Add ("PrizeLine2Detail", "You have completed a Prize Line!Each RANK give sa better bonus!");

								dictionary.Add ("TutorialScreenPrize0", "Collect 'em!");
								dictionary.Add ("ScreenPrize0Detail", "Every time you complete a set of PRIZES, you get a better bonus!");
								dictionary.Add ("TutorialScreenPrize1", "Time to PLAY");
								dictionary.Add ("ScreenPrize1Detail", "You can SWIPE to see more Prizes or TAP BACK to resume playing!");

								dictionary.Add ("TutorialSpin0", "Free Spin!");
								dictionary.Add ("Spin0Detail", "You have a free spin on the Prize Wheel!Let’s see the awesome items you can win!");
								dictionary.Add ("TutorialSpin1", "Ready to Win?");
								dictionary.Add ("Spin1Detail", "Let's take a SPIN!");
								dictionary.Add ("TutorialSpin2", "Nice Spin!");
								dictionary.Add ("Spin2Detail", "Tap the BACK button to get back to collecting!");

								dictionary.Add ("TutorialClaws0", "New Claw!");
								dictionary.Add ("Claws0Detail", "Your new Claw has special abilities! Let's take a look!");
								dictionary.Add ("TutorialClaws1", "Upgrade!");
								dictionary.Add ("Claws1Detail", "Make your Claw stronger by using Tickets!");
								dictionary.Add ("TutorialClaws2", "Power Up!");
								dictionary.Add ("Claws2Detail", "TAP your new Claw to equip it!");

								dictionary.Add ("TutorialCapsuleUnlock0", "New Capsules!");
								dictionary.Add ("CapsuleUnlock0Detail", "That’s a capsule. Grab it and you’ll get Gems, Coins, Tickets, or XP!");
								dictionary.Add ("TutorialCapsuleUnlock1", "New Capsules!");
								dictionary.Add ("CapsuleUnlock1Detail", "That’s a new capsule! Grab it and you’ll get a BOOST!");
								dictionary.Add ("TutorialCapsuleUnlock2", "Claw Capsules!");
								dictionary.Add ("CapsuleUnlock2Detail", "A new kind of capsule!Grab it and you’ll get a CLAW!");

							} else if (lan == GameLanguage.Language_ZH) {
							// Spaces inside many Chinese values are part of the stored text and
							// are returned as is. "商 店" here and "商  店" under TitleShop differ in
							// their number of spaces.
							dictionary.Add ("ButtonPrizes", "图 鉴");
							dictionary.Add ("ButtonShop", "商 店");
							dictionary.Add ("ButtonGrab", "抓取");
							dictionary.Add ("ButtonClaws", "抓 手");
							dictionary.Add ("ButtonWheel", "幸运转盘");
							dictionary.Add ("Complete", "完 成");
							dictionary.Add ("ComingSoon", "尽请期待！");
							
							dictionary.Add ("ButtonView", "娃娃预览");
							
							dictionary.Add ("MyLevelPos", "当前的位置");
							
							dictionary.Add ("Jackpot", "终极大奖");
							
							//---wheel---
							dictionary.Add ("ButtonSpin", "抽 奖");
							dictionary.Add ("ButtonFreeSpin", "免费抽奖");
							dictionary.Add ("ButtonSell", "卖 出");
							dictionary.Add ("ButtonUpgrade", "升 级");
							
							//----shop------
							dictionary.Add ("TitleShop", "商  店");
							dictionary.Add ("ButtonGems", "钻 石");
							dictionary.Add ("ButtonCoins", "金 币");
							dictionary.Add ("ButtonBoost", "道 具");
							dictionary.Add ("BestDeal", "推 荐");
							dictionary.Add ("MostPopular", "热 销");
							//----settings-----
							dictionary.Add ("TitleSet", "设  置");
							dictionary.Add ("Music", "音 乐");
							dictionary.Add ("Sound", "音 效");
							dictionary.Add ("Notification", "通 告");
							dictionary.Add ("GrapMode", "双击抓取");
							dictionary.Add ("ButtonON", "开");
							dictionary.Add ("ButtonOFF", "关");
							//---quit-----
							dictionary.Add ("TitleQuit", "退出游戏");
							dictionary.Add ("ButtonYes", "是");
							dictionary.Add ("ButtonNo", "否");
							dictionary.Add ("SureQuit", "确定要退出游戏吗?");
							//---buy-----
							dictionary.Add ("ButtonBuy", "购 买");
							dictionary.Add ("DontShowAgain", "下次不再显示此界面");
							dictionary.Add ("ExtandBoost", "道具功能");
							dictionary.Add ("ButtonOk", "确 定");
							//---machinesuccess----
							dictionary.Add ("ButtonSpinAgain", "继 续");
							dictionary.Add ("TitleWin", "你获得了");
							dictionary.Add ("TitlePrizeLine", "娃 娃");
							dictionary.Add ("SellClaw", "卖出抓手");
							dictionary.Add ("ButtonShare", "分 享");
							//---level up----
							dictionary.Add ("LevelUp", "等级提升");
							dictionary.Add ("LevelReward", "等级奖励");
							//claws
							dictionary.Add ("TitleAttribute", "特 技");
							dictionary.Add ("ButtonExchange", "兑 换");
							
							//----mission
							dictionary.Add ("TitleMission", "任  务");
							dictionary.Add ("MissionReward", "奖 励");
							dictionary.Add ("ButtonSkip", "跳 过");
							
							//mystery box
							dictionary.Add ("TitleMystery", "神秘宝箱");
							dictionary.Add ("ButtonGet", "获 得");
							//----login
							dictionary.Add ("TitleLoginReward", "登录奖励");
							dictionary.Add ("Today", "今 天");
							dictionary.Add ("Tomorrow", "明 天");
							dictionary.Add ("Day1", "第一天");
							dictionary.Add ("Day2", "第二天");
							dictionary.Add ("Day3", "第三天");
							dictionary.Add ("Day4", "第四天");
							dictionary.Add ("Day5", "第五天");
							//-----tutorial-------
							dictionary.Add ("TutorialWelcome", "欢  迎！");
							dictionary.Add ("WelcomeDetail", "点击左边的按钮，让我们开始游戏吧！");
							dictionary.Add ("TutorialBonusCoins", "金币奖励！");
						   dictionary.Add ("MachineBonusDetail", "在游戏开始前，先让我们领取金币吧！");
							 dictionary.Add ("LimitedBonusDetail", "你有免费金币可以领取！");
							dictionary.Add ("TutorialGrap0", "抓住那只喵喵！");
							dictionary.Add ("Grap0Detail", "点击下面按钮，抓取你的第一个娃娃");
							dictionary.Add ("TutorialGrap1", "干的不错！");
							dictionary.Add ("Grap1Detail", "点击下面的按钮，抓住那只猫！");
							dictionary.Add ("TutorialJoystick0", "抓手控制");
							dictionary.Add ("Joystick0Detail", "操作摇杆控制抓手，收集更多娃娃！");
							dictionary.Add ("TutorialJoystick", "抓住那只猫！");
							dictionary.Add ("JoystickDetail", "把抓手移动到那只发光的猫身上！");
							dictionary.Add ("TutorialPrizeLine0", "漂亮的一抓！");
							dictionary.Add ("PrizeLine0Detail", "这里有很多种娃娃可以收集，集齐一组可获得丰富的奖励！");
							dictionary.Add ("TutorialPrizeLine1", "太棒了！");
							dictionary.Add ("PrizeLine1Detail", "继续收集娃娃赢得奖励，你就能开启新的娃娃机。");
							dictionary.Add ("TutorialPrizeLine2", "奖杯升级！");
							dictionary.Add ("PrizeLine2Detail", "你完成了一组娃娃的收集！每集齐一组，就会获得一个奖杯，奖杯越多，获得的奖励越好！");
							
							dictionary.Add ("TutorialScreenPrize0", "收集它们！");
							dictionary.Add ("ScreenPrize0Detail", "每次完成一组娃娃的收集，就会获得更好的奖励！");
							dictionary.Add ("TutorialScreenPrize1", "游戏时间！");
							dictionary.Add ("ScreenPrize1Detail", "你可以拖动屏幕观看其它的娃娃，或者点击后退按钮继续游戏！");
							
							dictionary.Add ("TutorialSpin0", "免费抽奖");
							dictionary.Add ("Spin0Detail", "你拥有一个免费抽奖券，让我们去看看能抽到什么样的大奖！");
							dictionary.Add ("TutorialSpin1", "准备好了吗？");
							dictionary.Add ("Spin1Detail", "让我们来试试运气吧！");
							dictionary.Add ("TutorialSpin2", "运气真好！");
							dictionary.Add ("Spin2Detail", "点击后退按钮，回到游戏继续收集娃娃吧！");
							
							dictionary.Add ("TutorialClaws0", "新的抓手！");
							dictionary.Add ("Claws0Detail", "你的新抓手有特殊能力，让我们去看一下吧！");
							dictionary.Add ("TutorialClaws1", "升 级");
							dictionary.Add ("Claws1Detail", "使用你的爪票升级抓手，让抓手变的更强！");
						 dictionary.Add ("TutorialClaws2", "装 备");
							dictionary.Add ("Claws2Detail", "点击新抓手以装备之！");
							
							dictionary.Add ("TutorialCapsuleUnlock0", "普通小球");
							dictionary.Add ("CapsuleUnlock0Detail", "这是一个普通的小球，抓住它你可能会得到钻石，金币，爪票，经验等！");
							dictionary.Add ("TutorialCapsuleUnlock1", "加速球");
							dictionary.Add ("CapsuleUnlock1Detail", "这是一个加速球，抓住它你会得到一个道具加成！");
						 dictionary.Add ("TutorialCapsuleUnlock2", "宝  箱");
							dictionary.Add ("CapsuleUnlock2Detail", "这是一个宝箱，抓住它你会得到一个抓手！");
			}
			
		}

		/// <summary>
		/// Returns the text for key, or defValue when the key is null, empty or missing from the
		/// table. The empty check comes first because TryGetValue throws ArgumentNullException on a
		/// null key. Example: with English loaded, ("ButtonShop", "x") gives "Shop", while
		/// ("Missing", "x") and ("", "x") both give "x". Before Start has filled the table, every
		/// key falls back to defValue.
		/// </summary>
		public string GetLocalizeTextByKey(string key,string defValue) {
				if (!string.IsNullOrEmpty (key)) {
						string LocalizeText = string.Empty;
						// On a hit, TryGetValue overwrites LocalizeText, so its string.Empty
						// starting value is never returned.
						if (dictionary.TryGetValue (key, out LocalizeText))
								return LocalizeText;
				}

				return defValue;
		}
		/// <summary>
		/// Static access point that is null until Start has run. Callers that read it early must
		/// check for null before calling GetLocalizeTextByKey.
		/// </summary>
		public static LocalizationText Instance{
			get{
				return m_local_text;
			}
		}

}
