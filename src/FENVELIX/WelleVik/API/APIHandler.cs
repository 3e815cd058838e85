namespace FENVELIX.WelleVik.API
{
	/// <summary>
	/// APIを操作するクラス.
	/// </summary>
	public sealed class APIHandler
	{
		#region Properties

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private CardAPI __card;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private FarmAPI __farm;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private GachaAPI __gacha;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private HorseDetailAPI __horseDetail;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private HorseAPI __horse;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private ItemAPI __item;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private NaviSerifAPI __naviSerif;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private NewsAPI __news;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private NotificationAPI __notification;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private PresentAPI __present;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private QuestAPI __quest;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private RaceAPI __race;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private ResourceAPI __resource;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private SelectPartnerAPI __partner;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private SelectTrainingAPI __training;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private ShopAPI __shop;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private StallionAPI __stallion;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private TradingAPI __trading;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private BattleRaceAPI __battleRace;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private UserAPI __user;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private RecommendTextAPI __recommendText;

		/// <summary>
		/// APIハンドラーの実体.
		/// </summary>
		private BingoAPI _bingo;

		private UserBattleAPI __userBattle;

		#endregion

		#region MemberFunctions

		#endregion

		#region Properties

		/// <summary>
		/// カードに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public CardAPI Card
		{
			get
			{
				// Each handler is created on first access and then reused, so every caller of this
				// property shares one CardAPI instance for the life of this APIHandler.
				if (__card == null)
				{
					// No lock guards this check, so the one-instance rule holds only while access
					// stays on a single thread, such as Unity's main thread.
					__card = new CardAPI();
				}

				return __card;
			}
		}

		/// <summary>
		/// 牧場に関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public FarmAPI Farm
		{
			get
			{
				// Same lazy rule as Card: the FarmAPI is built on first read and the same object
				// is returned afterwards.
				if (__farm == null)
				{
					__farm = new FarmAPI();
				}

				return __farm;
			}
		}

		/// <summary>
		/// ガチャに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public GachaAPI Gacha
		{
			get
			{
				// Created on first use; later reads return the cached GachaAPI.
				if (__gacha == null)
				{
					__gacha = new GachaAPI();
				}

				return __gacha;
			}
		}

		/// <summary>
		/// 馬の詳細に関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public HorseDetailAPI HorseDetail
		{
			get
			{
				// HorseDetail and Horse are separate handlers with separate fields, so creating
				// one never creates the other.
				if (__horseDetail == null)
				{
					__horseDetail = new HorseDetailAPI();
				}

				return __horseDetail;
			}
		}

		/// <summary>
		/// 馬に関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public HorseAPI Horse
		{
			get
			{
				// Created on first use and cached; RequestWithConfirmkey in AbstractAPI reaches
				// this handler through ModuleHandler.API.Horse.
				if (__horse == null)
				{
					__horse = new HorseAPI();
				}

				return __horse;
			}
		}

		/// <summary>
		/// 所持アイテムに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public ItemAPI Item
		{
			get
			{
				// Created on first use and cached for later reads.
				if(__item == null)
				{
					__item = new ItemAPI();
				}

				return __item;
			}
		}

		/// <summary>
		/// ナビセリフに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public NaviSerifAPI NaviSerif
		{
			get
			{
				if (__naviSerif == null)
				{
					__naviSerif = new NaviSerifAPI();
				}

				return __naviSerif;
			}
		}

		/// <summary>
		/// ニュースに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public NewsAPI News
		{
			get
			{
				if(__news == null)
				{
					__news = new NewsAPI();
				}

				return __news;
			}
		}

		/// <summary>
		/// 通知情報に関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public NotificationAPI Notification
		{
			get
			{
				// Created on first use and cached for later reads.
				if (__notification == null)
				{
					__notification = new NotificationAPI();
				}

				return __notification;
			}
		}

		/// <summary>
		/// プレゼントに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public PresentAPI Present
		{
			get
			{
				if (__present == null)
				{
					__present = new PresentAPI();
				}

				return __present;
			}
		}

		/// <summary>
		/// クエストに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public QuestAPI Quest
		{
			get
			{
				// Created on first use and cached for later reads.
				if (__quest == null)
				{
					__quest = new QuestAPI();
				}

				return __quest;
			}
		}

		/// <summary>
		/// レースに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public RaceAPI Race
		{
			get
			{
				// Race and BattleRace are cached in separate fields, so they are independent
				// instances.
				if (__race == null)
				{
					__race = new RaceAPI();
				}

				return __race;
			}
		}

		/// <summary>
		/// リソースに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public ResourceAPI Resource
		{
			get
			{
				if (__resource == null)
				{
					__resource = new ResourceAPI();
				}

				return __resource;
			}
		}

		/// <summary>
		/// パートナーに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public SelectPartnerAPI Partner
		{
			get
			{
				// The Partner property creates and caches a SelectPartnerAPI.
				if (__partner == null)
				{
					__partner = new SelectPartnerAPI();
				}

				return __partner;
			}
		}

		/// <summary>
		/// トレーニングに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public SelectTrainingAPI Training
		{
			get
			{
				// The Training property creates and caches a SelectTrainingAPI.
				if (__training == null)
				{
					__training = new SelectTrainingAPI();
				}

				return __training;
			}
		}

		/// <summary>
		/// ショップに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public ShopAPI Shop
		{
			get
			{
				if (__shop == null)
				{
					__shop = new ShopAPI();
				}

				return __shop;
			}
		}

		/// <summary>
		/// 種牡馬に関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public StallionAPI Stallion
		{
			get
			{
				if (__stallion == null)
				{
					__stallion = new StallionAPI();
				}

				return __stallion;
			}
		}

		/// <summary>
		/// マーケットに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public TradingAPI Trading
		{
			get
			{
				// Created on first use and cached for later reads.
				if (__trading == null)
				{
					__trading = new TradingAPI();
				}

				return __trading;
			}
		}

		/// <summary>
		/// レースバトルに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public BattleRaceAPI BattleRace
		{
			get
			{
				if (__battleRace == null)
				{
					__battleRace = new BattleRaceAPI();
				}

				return __battleRace;
			}
		}

		/// <summary>
		/// ユーザー情報に関する通信を行うAPIハンドラー.
		/// </summary>
		public UserAPI User
		{
			get
			{
				// Created on first use and cached for later reads.
				if(__user == null)
				{
					__user = new UserAPI();
				}

				return __user;
			}
		}

		/// <summary>
		/// おすすめ文章情報に関する通信を行うAPIハンドラー.
		/// </summary>
		public RecommendTextAPI RecommendText
		{
			get
			{
				if(__recommendText == null)
				{
					__recommendText = new RecommendTextAPI();
				}

				return __recommendText;
			}
		}

		/// <summary>
		/// ビンゴゲームに関するAPIアクセスを行うAPIハンドラー.
		/// </summary>
		public BingoAPI Bingo
		{
			get
			{
				// This field uses a single leading underscore, unlike the others; the lazy
				// create-then-reuse rule is the same.
				if(_bingo == null)
				{
					_bingo = new BingoAPI();
				}

				return _bingo;
			}
		}

		public UserBattleAPI UserBattle
		{
			get
			{
				if (__userBattle == null)
				{
					__userBattle = new UserBattleAPI();
				}

				return __userBattle;
			}
		}

            #endregion
	}
}
