/*
 * Holds the game's Japanese display texts, together with key strings, name prefixes and asset and
 * sprite names, as public static fields of TextDefine and its nested types. Only SetTextSkip
 * computes anything: it builds a new skip notice, stores it back into MESSAGE_HELP_SKIP and
 * returns it. Every field is a value for other code to read. Texts use two placeholder styles:
 * numbered string.Format slots like {0}, and bracketed tokens such as [horse], [itemname] or
 * [number]. string.Format passes those tokens through unchanged, so they have to be filled by
 * plain text replacement. Many texts also embed bracketed hex color tags closed by [-]. Because no
 * field is const or readonly, every reader sees whatever value was last assigned.
 */
using UnityEngine;

/// <summary>
/// The class has only static members but is not itself declared static, so it can be instantiated
/// even though an instance carries no state. Members are reached as TextDefine.NAME, or through the
/// nested types such as TextDefine.HTTP.NAME.
/// </summary>
public class TextDefine
{
    /// <summary>
    /// The \n escape here is a real newline that splits the prompt over two lines, and most texts
    /// below follow the same convention. The texts that use a different sequence are noted where
    /// they appear.
    /// </summary>
    public static string MESSAGE_UNABLE_CONNECT_NETWORK_RETRY = "ネットワークに問題があります。\nリトライしますか？";

    /// <summary>
    /// One string.Format slot takes the tournament round number:
    /// string.Format(MESSAGE_TOURNAMENT_FINAL_TEXTBOX, 5) yields a text beginning 第5回トーナメントは.
    /// Calling string.Format with no argument throws FormatException, because {0} has nothing to
    /// bind to.
    /// </summary>
    public static string MESSAGE_TOURNAMENT_FINAL_TEXTBOX = "第{0}回トーナメントは\n全日程終了しました。";
    /// <summary>
    /// The wording is identical to the first two lines of MESSAGE_REGISTER_TOURNAMENT_FULL, minus
    /// the note about re-registration cost. The two are separate literals, so editing one does not
    /// change the other.
    /// </summary>
    public static string MESSAGE_REGISTER_TOURNAMENT_SHORT = "この対戦馬を選択して\nトーナメントに参加しますか？";

    /// <summary>
    /// {0} receives the RP amount that is consumed again on re-registration. It sits inside a
    /// colored span opened by [c][993131] and closed by [-][/c], so the number and the RP after it
    /// are drawn in that color; a value of 30 renders as 30RP inside the span.
    /// </summary>
    public static string MESSAGE_REGISTER_TOURNAMENT_FULL =
        "この対戦馬を選択して\nトーナメントに参加しますか？\n\n登録された対戦馬は再登録すること\nも可能ですが[c][993131]{0}RP[-][/c]が再度消費されます";

    public static string
        MESSAGE_REGISTER_HORSE_SAVE_INTO_TOURNAMENT =
            "この馬を登録しますか？\n\n※3頭目以降の登録には[c][ff0000] DRコイン[-][/c]が必要です。\n※登録して以降は変更できません。";

    public static string MESSAGE_REFERENCE_SUCCESS = "フレンド申請成功しました";

    /// <summary>
    /// {0} takes the horse's name, reporting that it has returned from grazing.
    /// </summary>
    public static string MESSAGE_GRAZING_END = "{0}は放牧から戻りましたよ！";
    public static string MESSAGE_GRAZING_START = "MESSAGE_GRAZING_START";
    public static string MESSAGE_GRAZING_SERIF = "放牧方法を選んでください";

    /// <summary>
    /// Five literals are joined with + into one value. Line breaks fall only where a piece begins
    /// with \n, not at every piece boundary. The value has no format slot.
    /// </summary>
    public static string MESSAGE_MAINTAINANCE_INFO = "ただ今メンテナンスを行っております。" +
        "\n大変申し訳ございませんが、" +
        "お時間をあけてからアクセルをお願いいたします。" +
        "\nメンテナンス予定時間：XX：XX～XX：XX" +
        " \n<イベントなど最新情報はこちら>";

    public static string MESSAGE_REACHED_MAXIMUM_FRIEND = "フレンド数は上限を超えた。";

    /// <summary>
    /// The three quality-change texts differ only in the quoted quality name; each tells the player
    /// a restart is needed.
    /// </summary>
    public static string MESSAGE_AFTER_CHANGE_QUALITY_FASTER = "画質を「早さ重視」に設定しました。再起動してください";
    public static string MESSAGE_AFTER_CHANGE_QUALITY_NORMAL = "画質を「普通」に設定しました。再起動してください";
    public static string MESSAGE_AFTER_CHANGE_QUALITY_ORIENT = "画質を「画質重視」に設定しました。再起動してください";

    /// <summary>
    /// This text marks the horse name with the token [horse_name] instead of {0}, unlike the two
    /// texts after it. string.Format would not fill it, so it must be substituted by string
    /// replacement, and code that fills TURN2 or TURN3 with Format cannot be reused unchanged here.
    /// </summary>
    public static string MESSAGE_CANNOT_NEXT_TURN1 = "[horse_name]が今週レースに出走しますよ！";
    public static string MESSAGE_CANNOT_NEXT_TURN2 = "{0}の調教を行ってください";

    public static string MESSAGE_CANNOT_NEXT_TURN3 = "{0}は出走予定があります。\nレースを確認してください。";

    /// <summary>
    /// {0} is the horse name; the text recommends hot springs or grazing because fatigue has built
    /// up.
    /// </summary>
    public static string MESSAGE_RECOMMEND_GRAZING =
        "{0}の疲労がたまっていますね、怪我が心配です、温泉や放牧でリフレッシュしましょう";

    public static string MESSAGE_PRESENT_RECEIVED = "受け取りました。";

    public static string MESSAGE_ALL_PRESENT_RECEIVED = "すべてのプレゼントを受け取りました";
    public static string MESSAGE_ALL_PRESENT_RECEIVED_PAGE = "このページのプレゼントを受け取りました。";
    /// <summary>
    /// The \n breaks after the first clause, so the two remedies, selling a horse or raising the
    /// stall level, appear on their own line.
    /// </summary>
    public static string MESSAGE_CANNOT_RECEIVE_PRESENT_FULL_FACILITY = "馬房がいっぱいで受け取れません、\n馬を売却するか馬房のレベルを上げてください。";

    /// <summary>
    /// {0} is the number of presents received: string.Format(MESSAGE_ALL_PRESENT_RECEIVED_1, 3)
    /// gives 3個を受け取りました。
    /// </summary>
    public static string MESSAGE_ALL_PRESENT_RECEIVED_1 = "{0}個を受け取りました。";
    public static string MESSAGE_ALL_PRESENT_RECEIVED_2 = " MESSAGE_ALL_PRESENT_RECEIVED_2";
    public static string MESSAGE_ALREADY_BEEN_FRIEND = "すでにフレンドになっています";
    public static string MESSAGE_QUEST_REWARD_RECEIVED = "報酬はプレゼントボックスに贈られました！";

    public static string MESSAGE_CLOSE_APP_NOTIFY = "画質を調整しました。/nゲームを終了してから、再起動してください。";

    /// <summary>
    /// This asks for confirmation before withdrawing a horse from a race entry.
    /// MESSAGE_SUCCESS_CANCEL_RACE and MESSAGE_CANNOT_CANCEL_RACE are the matching success and
    /// failure texts.
    /// </summary>
    public static string MESSAGE_CONFIRM_CANCEL_RACE = "このレースの出走を\n取り消してもよろしですか？";

    public static string MESSAGE_CONFIRM_DELETE_CACHE = "リソースを削除して再度ダウンロードを行います、よろしいですか？";
    public static string MESSAGE_ACCOUNT_CHANGE_CONFIRMATION = "現在遊んでいる端末上のデータは削除されますが、引き継ぎを行ってよろしいですか？";
    public static string MESSAGE_ACCOUNT_RESTORE_ABLE = "前回のログインデータがあります。\nこのデータでログインしてもよろしいですか？";
    public static string MESSAGE_ACCOUNT_RESTORE_CONFIRM_NO = "これ以降新しアカウントを作ります。\nよろしいですか？";
    public static string MESSAGE_ENV_CHANGE_CONFIRMATION = "データに差異があります、ユーザアカウントは初期化されますが、このままデータの上書きを行ってよろしいですか？";
    /// <summary>
    /// A count kept as text, so arithmetic needs a parse first: int.Parse(WIN_TOURNAMENT_LIMIT)
    /// gives 3. Reassigning the field to a non-numeric string would make such a parse throw
    /// FormatException.
    /// </summary>
    public static string WIN_TOURNAMENT_LIMIT = "3";
    public static string MESSAGE_RETIRE_HORSE_SUCCESS = "引退しました";
    public static string MESSAGE_NO_RACE_IN_WEEK = "この週はレースがありません。";
    public static string MESSAGE_SUCCESS_CANCEL_RACE = "レース登録を取り消しました";
    /// <summary>
    /// Two tokens, [horse] and [race], are filled by text replacement, not by string.Format. The
    /// race name sits inside 「」 quotes that belong to the literal.
    /// </summary>
    public static string MESSAGE_CONFIRM_JOIN_RACE = "[horse]は今週のレース「[race]」に出走できますよ。出走登録しますか？";
    public static string MESSAGE_CANNOT_DOWNLOAD_RESOURCE = "リソースのダウンロードに失敗しました。リトライしますか？";
    public static string MESSAGE_CANNOT_CANCEL_RACE = "登録取り消しに失敗しました";
    public static string MESSAGE_OUT_OF_ITEM = "アイテムを購入しますか？";
    public static string MESSAGE_OUT_OF_ITEM_ONSEN = "温泉チケットはありません。\n回復してもよろしいですか？";

    public static string MESSAGE_WANT_DOWNLOAD_GAME_ASSET = "アセットをダウンロードしますか？";

    public static string MESSAGE_WANT_TO_CHOOSE_JOCKEY = "このジョッキーに騎乗依頼しますか？";

    public static string MESSAGE_INVALID_MAIL_PASSWORD = "パスワードが違います";

    /// <summary>
    /// The allowed character class, katakana only, is typed into this text rather than derived from
    /// anything. A change to the naming rule has to be mirrored here by hand.
    /// </summary>
    public static string MESSAGE_WRONG_NAME_FORMAT = "馬名に使えるのはカタカナのみです";

    /// <summary>
    /// The name length range of 2 to 9 characters is written as full-width digits inside the
    /// literal. Nothing ties these numbers to a check, so the text and any rule must be kept in
    /// step manually.
    /// </summary>
    public static string MESSAGE_WRONG_NAME_LENGTH = "馬名は２文字以上９文字以内です";

    public static string MESSAGE_NOT_ENOUGH_TP = "TPが足りません";

    /// <summary>
    /// Two literals joined with + form the value. {0} is the remaining ticket count shown in the
    /// pink span at the end, so string.Format(MESSAGE_USING_ONSEN_CONFIRMATION, 4) ends with （残り
    /// 4枚） inside the [FFC0CB] tag. The yellow [FFFF33] spans highlight the ticket name and the
    /// single ticket consumed.
    /// </summary>
    public static string MESSAGE_USING_ONSEN_CONFIRMATION = "温泉で疲労を完全回復！\n[FFFF33] 温泉入浴券[-] を[FFFF33]1枚[-] " +
        "消費します[FFC0CB]（残り {0}枚）[-]";

    /// <summary>
    /// Same layout as MESSAGE_USING_ONSEN_CONFIRMATION, but it names the same-day-only ticket
    /// variant; {0} is again the remaining count.
    /// </summary>
    public static string MESSAGE_USING_ONSEN_LIMIT_CONFIRMATION = "温泉で疲労を完全回復！\n" +
        " [FFFF33]温泉入浴券（当日限り) [-]を[FFFF33]1枚[-]消費します[FFC0CB]（残り {0}枚）[-]";

    public static string MESSAGE_AlREADY_REGISTERED_RACE_WANT_CANCEL = "すでにレースを登録していますが、キャンセルしますか？";

    public static string MESSAGE_CONFIRM_RETIRE = " 馬を引退させます。よろしいですか？";

    public static string MESSAGE_WARNING_CANNOT_SAVE_NEW_HORSE = "対戦馬保存は初出走後に登録することができます。";

    /// <summary>
    /// {0} is the horse name. The text offers saving at best condition (form 100%, fatigue 0%) and
    /// notes that the stabled horse's own stats do not change.
    /// </summary>
    public static string MESSAGE_BEST_SAVE_HORSE_CONFIRMATION_HORSEINFORMATIONDETAIL =
        "{0}を\n[FFFF00]ベストコンディション(調子100% 疲労0%)[-]\nで対戦馬保存しますか？\n※入厩中の馬のステータスに変化はありません";

    /// <summary>
    /// The victory variant of the previous prompt, with a congratulation prefix. It has the same
    /// single {0} slot for the horse name, so both can be filled by the same Format call.
    /// </summary>
    public static string MESSAGE_BEST_SAVE_HORSE_CONFIRMATION_RACERESULT =
        "優勝おめでとう！\nせっかくですので、{0}を\n[FFFF00]ベストコンディション(調子100% 疲労0%)[-]\nで対戦馬保存しますか？\n※入厩中の馬のステータスに変化はありません";

    public static string MESSAGE_NOT_ENOUGH_STORAGE =
        "容量が足りないためダウンロードができません。\nデータを削除してから再起動してください。";

    public static string MESSAGE_UPDATE_RESOURCE = "アプリのリソースが古いため、更新します";
    public static string MESSAGE_UPDATE_APP = "アプリの更新があります。ダウンロードしてください";
    public static string MESSAGE_UPTODATE_RESOURCE = "ダウンロードが完了しました";
    public static string MESSAGE_UPDATE_RESOURCE_FAIL = "ダウンロードに失敗しました。ネットワークを確認してください";
    public static string MESSAGE_USER_EXISTED = "そのユーザー名は既に存在します。別の名前を入力してください";
    public static string MESSAGE_DEVICE_USED = "この端末には既にプレイデータが存在します。プレイデータを破棄しますか？";
    public static string MESSAGE_DEVICE_INVALID = "このプレイデータはこの端末のデータではありません";
    public static string MESSAGE_LOGIN_SOCIAL_FAIL = "ログインに失敗しました。リトライします";
    /// <summary>
    /// The warning part is wrapped in a red tag pair, [c][ff0000] … [-c]. It cautions that an
    /// account without a registered transfer may lose its data.
    /// </summary>
    public static string MESSAGE_AUTH_FAILED = "アカウントに問題があります。リトライしますか？\n[c][ff0000](警告：アカウントを引継ぎ登録していない場合、情報が消える恐れがあります)[-c]";
    public static string MESSAGE_NOT_ENOUGHT_MONEY = "ＤＲコインが足りません。購入しますか？";

    public static string MESSAGE_NOT_ENOUGH_RACE_POINT = "Rポイントが足りません。";

    public static string MESSAGE_RECOVER_RACE_POINT = "Rポイントを回復しますか？";

    public static string MESSAGE_CONFIRM_SELL_HORSE = "選択した馬を売却します。よろしいですか？";

    /// <summary>
    /// The 50% threshold appears only inside this text and is not a value other code can read. Any
    /// change to the inbreeding limit needs this literal edited too.
    /// </summary>
    public static string INBREED_MORE_THAN_FIFTY_PERCENT = "50%を超えるインブリードは危険なため、配合できません";

    public static string EMAIL_NOT_EXIST = "メールアドレスが存在しません";
    public static string EMAIL_CAN_NOT_NULL = "メールアドレスが空です";
    public static string EMAIL_HAS_ALREADY_SET = "メールアドレスがすでに登録されています";
    public static string EMAIL_HAS_ALREADY_REGISTERED = "このメールアドレスはすでに登録されています";
    public static string EMAIL_CODE_INVALID = "メールアドレスまたはパスワードが違います";
    public static string EMAIL_REGISTER_SUCCESSFUL_NEED_INPUT_CODE = "入力されたメールアドレスにメールを送信しました。メールに書かれたコードを入力して登録を完了してください";
    public static string SEND_MAIL_CONFIRM_SUCCESS = "認証コードを、\n登録頂いたメールアドレス宛にお送りしました。\nメールをご確認ください。";
    /// <summary>
    /// CODE_INPUT_CAN_NOT_NULL and CODE_INPUT_NOT_NULL hold identical text. They are separate
    /// fields, so an edit to one is not seen through the other.
    /// </summary>
    public static string CODE_INPUT_CAN_NOT_NULL = "コードを入力してください";
    public static string WRONG_CODE_INPUT = "コードが違います";

    public static string CODE_INPUT_NOT_NULL = "コードを入力してください";

    public static string FULL_FACILYTIES_CANT_PLAY_GACHA_FREE = "所持馬がいっぱいのためガチャを引けません";

    public static string FOAL_NAME_NOT_NULL = "馬名を入力してください";

    public static string MUST_CHOOSE_LEADER_FIRST = "まずリーダーを選んでください";

    public static string HORSE_NAME_INVALID = "馬名に問題があります";

    public static string USER_NAME_NOT_BE_NULL = "名前を入力してください";
    /// <summary>
    /// The requirement of at least one breeding count on both the stallion and the mare is stated
    /// as fixed text.
    /// </summary>
    public static string MATING_SHOW_WARNING = "配合回数が足りません！\n配合するには、牡馬と牝馬の配合回数が\nそれぞれ 1以上 必要です";
    /// <summary>
    /// [itemname] and [gachaname] are replacement tokens, not Format slots.
    /// </summary>
    public static string MESSAGE_GACHA_CONFIRMATION = "[itemname]を消費して、\n[gachaname]を引きます。";
    /// <summary>
    /// The paid variant of the gacha prompt has three tokens: [itemname], [price] and [gachaname].
    /// The price sits inside a yellow [FFFF33] span followed by the counter 枚.
    /// </summary>
    public static string MESSAGE_PAID_GACHA_CONFIRMATION = "[FFFF33]有償[itemname][-]を[FFFF33][price]枚[-]消費して、\n[gachaname]引きます。";
    public static string TEXT_UNIT = "所持数";
    public static string TEXT_UNLIMITED = "無期限";
    public static string TEXT_NOTIHING_REGISTERED_RACE = "未出走";
    public static string TEXT_MESSAGE_TUTORIAL_MATING = "[horseName]の配合相手を選んでください";

    /// <summary>
    /// MESSAGE_RARITY_UP_RESULT_UNDER_N and MESSAGE_RARITY_UP_RESULT_BREEDING_ONLY hold the same
    /// text. The OVER_R variant adds a second line about a higher training scenario bonus rate.
    /// </summary>
    public static string MESSAGE_RARITY_UP_RESULT_UNDER_N = "配合時の配合評価アップ！";
    public static string MESSAGE_RARITY_UP_RESULT_OVER_R = "配合時の配合評価アップ！\n調教シナリオボーナスの発生率アップ！";
    public static string MESSAGE_RARITY_UP_RESULT_BREEDING_ONLY = "配合時の配合評価アップ！";

    public static string MESSAGE_LIMIT_COUNT_MATING = "Msg for limit breeding count upgrade";

    public static string MESSAGE_MATING_NOHORSE_SELECT = "さあ、オーナー！配合する繁殖馬を選びましょう";
    public static string MESSAGE_MATING_1HORSE_SELECTED = "[horseName]の配合相手を選んでください";
    public static string MESSAGE_MATING_CONFIRMATION = "この2頭で配合しますか？";

    public static string MESSAGE_MATING_SIMULATION_DESCRIPTION = "オーナーが所持している繁殖馬との\n配合評価をシミュレートする事ができます。\nレアリティ強化時の配合も確認できます。";

    public static string MESSAGE_MATING_SIMULATION_TITLE = "配合シミュレーション";

    public static string MESSAGE_HAVE_NOT_CARD_BASE = "対象カードはありません";

    public static string MESSAGE_DELETE_HORSE_SAVE = "[c][ff0000]＜ご注意！＞\n一度削除したデータは\n二度と元に戻すことはできません\n[-][/c]この対戦馬を削除してよろしですか？";

    public static string MESSAGE_CANNOT_DELETE_HORSE_SAVE = "現在ユーザー対戦内での出走が登録済みなので削除することができません。";

    public static string MESSAGE_DELETE_SUCCESS = "対戦馬を削除しました！";

    public static string MESSAGE_SAVE_SUCCESS = "対戦馬データを保存しました!";
    /// <summary>
    /// {0} is the grazing length in weeks: string.Format(MESS_GRAZING_WEEK, 2) starts with 2週間.
    /// </summary>
    public static string MESS_GRAZING_WEEK = "{0}週間の放牧にだしますが、よろしいですか？";
    public static string MESS_GRAZING_ONSEN = "温泉放牧疲労[c][FE2EC8]完全回復";

    public static string MESSAGE_LOCK_HORSE_TEMP = "ロックされています";

    public static string TEXT_USING_TICKET = "1枚";

    public static string MESSAGE_MATERIAL_LOCK = "配合に設定されています。\n他の馬を選んでください。";

    public static string MESSAGE_NOTIFI_NO_ITEM = "アイテムを所持していません";

    /// <summary>
    /// {0} is the horse name in both upgrade notices. BREEDING reports a breeding-count upgrade and
    /// RARITY a rarity upgrade.
    /// </summary>
    public static string MESSAGE_HORSE_CARD_CHANGE_BREEDING = "{0}が配合回数強化されました";
    public static string MESSAGE_HORSE_CARD_CHANGE_RARITY = "{0}がレアリティ強化されました";

    /// <summary>
    /// Three literals are joined with +, the first two ending in \n, giving a three-line notice
    /// that points the player to the use-item menu. MESSAGE_RECOMMEND_USE_RARITY_ITEM below follows
    /// the same layout for rarity items.
    /// </summary>
    public static string MESSAGE_RECOMMEND_USE_RECOVER_MATING_ITEM = "対象馬がいません。\n" +
        "配合回数強化アイテムを利用する場合は、\n" +
        "「アイテムを使う」からご利用ください。";

    public static string MESSAGE_RECOMMEND_USE_RARITY_ITEM = "対象馬がいません。\n" +
        "レアリティ強化アイテムを利用する場合は、\n" +
        "「アイテムを使う」からご利用ください。";

    public static string MESSAGE_CONFIRM_CANCEL_POST_VIDEO = "投稿せずに終了してよろしいでしょうか？";
    public static string MESSAGE_CONFIRM_ENTER_CAGE = "<注意！>\n入厩後はパートナーの変更ができません。\nまた、今回選択したパートナーは他の競走馬のパートナーには利用できなくなります。";

    /// <summary>
    /// {0} is the DR coin cost of creating a race and is placed directly before the word DRコイン.
    /// </summary>
    public static string MESSAGE_CONFIRM_CREATE_OFFICIAL_RACE = "{0}DRコイン消費してレースを作成します。\nよろしいですか？";
    public static string MESSAGE_NEXT_RANK = "できます";

    /// <summary>
    /// The drink counterpart of MESSAGE_USING_ONSEN_CONFIRMATION, with the same color spans. The
    /// counter is 本 instead of 枚, and {0} is the remaining drink count.
    /// </summary>
    public static string MESSAGE_USING_RACEPOINT_CONFIRMATION = "ドリンクでRPを完全回復！\n[FFFF33]RP幸福ドリンク[-] を[FFFF33]1本[-] " +
        "消費します[FFC0CB]（残り {0}本）[-]";

    public static string MESSAGE_USING_RACEPOINT_LIMIT_CONFIRMATION = "ドリンクでRPを完全回復！\n" +
        " [FFFF33]RP幸福ドリンク（当日限り) [-]を[FFFF33]1本[-]消費します[FFC0CB]（残り {0}本）[-]";

    /// <summary>
    /// Each stat help tip opens with a [c][CC0066] colored heading in angle brackets and ends with
    /// a run of \n escapes. The number of trailing newlines differs per tip (six here, one for the
    /// guts tip) and is part of the value. Trimming or reformatting them changes the displayed
    /// height of the text.
    /// </summary>
    public static string MESSAGE_HELPTIP_STATS_SPEED = "[c][CC0066]<スピード>[-][/c]直線の最高速度、\n" +
        "距離適性に大きく影響\n\n\n\n\n\n";

    public static string MESSAGE_HELPTIP_STATS_STAMINA = "[c][CC0066]<スタミナ>[-][/c]レースでの\nスタミナ、直線の伸びや\n速度の維持、距離適性に\n" +
        "大きく影響\n\n\n";

    /// <summary>
    /// Four joined literals list the penalty kinds the spirit stat softens, with each break coming
    /// from the \n at the end of a piece.
    /// </summary>
    public static string MESSAGE_HELPTIP_STATS_SPIRIT = "[c][CC0066]<精神力>[-][/c]輸送やローテーションの\n" +
        "ペナルティを軽減する能力、連闘、\n" +
        "休み明け、輸送、海外遠征、\n" +
        "ナイター\n\n\n\n\n";

    public static string MESSAGE_HELPTIP_STATS_FLEXIBILITY = "[c][CC0066]<柔軟性>[-][/c]レース適性のペナルティを\n軽減する能力、距離適性、馬場、重、\n" +
        "ペース、戦法\n\n\n\n\n\n";

    public static string MESSAGE_HELPTIP_STATS_GATE = "[c][CC0066]<ゲート>[-][/c]ゲートを出る\n" +
        "タイミングに大きく影響、\n" +
        "低いと出遅れる、低いと\n" +
        "得意戦法が後ろ目に\n" +
        "ずれる\n\n";

    public static string MESSAGE_HELPTIP_STATS_TEMPER = "[c][CC0066]<気性>[-][/c] レースでの入れ込みに影響、\n低いと戦法無視、掛かる、出遅れ、\n" +
        "スタミナダウン、道中\n馬群で能力ダウンなど\n\n\n\n";

    public static string MESSAGE_HELPTIP_STATS_PHYSICAL = "[c][CC0066]<体力>[-][/c]疲労への耐久能力、\n高いと疲労に強く疲労を\n" +
        "溜め込める量も多くなり、\n低いと怪我や故障を\nしやすくなる\n\n\n\n";

    public static string MESSAGE_HELPTIP_STATS_POWER = "[c][CC0066]<パワー>[-][/c]坂での減速や\n" + "スタミナ消費に大きく影響、\n" +
        "低いと急坂コースで能力\nダウン、高いと\n斤量重い場合の\n能力ダウン緩やかに\n\n";

    public static string MESSAGE_HELPTIP_STATS_GUT = "[c][CC0066]<根性>[-][/c]直線で他馬と一定時間叩き合った\n" +
        "場合に大きく影響、低いと\n垂れる、高いと伸びる、\n相手より高いと更に\n" +
        "伸びる、高いとスタ\nミナ切れた時に垂れに\nくくなる\n";

    /// <summary>
    /// This initial value reports the skip setting as ON. SetTextSkip overwrites the field with a
    /// version naming whatever state it is given, so after any call, readers see the last state
    /// set, not this literal.
    /// </summary>
    public static string MESSAGE_HELP_SKIP = "シナリオスキップを「ON」にしました。\nメニューのオプションから、\nいつでも「ON」「OFF」が切り替えられます。";
    public static string CAN_NOT_PROCESS = "合成できません";
    public static string CAN_NOT_MATING = " 配合回数が足りません";

    public static string INVALID_EMAIL_FORMAT = "メールアドレスが正しくありません";

    public static string MESSAGE_PURCHASE_NOT_SUPPORT = "Googleアカウント設定に問題があるようです。\nもう一度確認してください。";
    /// <summary>
    /// {0} is the per-person purchase limit: string.Format(MESSAGE_PURCHASE_ITEM_INVALID, 1) reads
    /// お１人様1回までです.
    /// </summary>
    public static string MESSAGE_PURCHASE_ITEM_INVALID = "このアイテムはお１人様{0}回までです";
    /// <summary>
    /// The two slots {0} and {1} sit back to back inside 「」, so their texts join with no separator.
    /// The text reports that payment succeeded but coin granting failed.
    /// MESSAGE_PURCHASE_ITEM_AWAIT_VERIFY_2 is the follow-up about granting again on restart.
    /// </summary>
    public static string MESSAGE_PURCHASE_ITEM_AWAIT_VERIFY_1 = "「{0}{1}」の決済は成功しましたが\nDRコインの付与に失敗しました";
    public static string MESSAGE_PURCHASE_ITEM_AWAIT_VERIFY_2 = "アプリの再起動時に再度付与を行いますので\nしばらく時間を空けて、アプリの再起動を行ってください";

    #region ERROR_DEFINED
    /// <summary>
    /// The fields in this region are texts named after error conditions. Several repeat wording
    /// found elsewhere; DO_NOT_ENOUGH_RACE_POINT, for example, equals
    /// MESSAGE_NOT_ENOUGH_RACE_POINT. Each is still an independent field.
    /// </summary>
    public static string RACE_ALREADY_JOINED = "すでにレースに出馬登録しています。厩舎に移動します。";
    public static string FACILITY_IS_FULL = "厩舎に空きがありません。引退するなどで、厩舎を開けるなどしてください。";
    public static string TP_NOT_ENOUGH = "Rポイントが足りません。Rポイントを購入しますか？";
    public static string HORSE_IS_NOT_BROOD_TYPE = "繁殖馬ではありません。厩舎に移動します。";
    public static string CANNOT_REGISTER_RACE = "このレースに登録することができません。厩舎に移動します。";
    public static string INVITE_CODE_NOT_EXISTS = "この招待コードは存在しません。";
    public static string CAN_NOT_INVITE_YOUR_SELF = "自分自身を招待することはできません。";
    public static string CODE_IS_NOT_VALID = "このコードは有効ではありません。";
    public static string CAN_NOT_YOUR_CODE = "これはあなたのコードではありません。";
    public static string CODE_IS_NOT_STARTED = "このコードは起動することができません。";
    public static string CODE_IS_EXPIRED = "このコードの有効期限は切れています。";
    public static string LIMITED_USER_RECEIVED = "このプレゼントコードは期限が切れています。";
    public static string RECEIVED_GIFT_TYPE = "不正なコードです。";
    public static string DO_NOT_ENOUGH_RACE_POINT = "Rポイントが足りません。";
    public static string NOT_ENOUGH_RESOURCES = "チケットを所持してません。";
    public static string PARTNER_CANNOT_EMPTY = "パートナー馬を選択してください。";
    /// <summary>
    /// X_Y_INVALID and CAN_NOT_MOVE share the first sentence; CAN_NOT_MOVE adds a request to try
    /// again.
    /// </summary>
    public static string X_Y_INVALID = "間違った場所です。";
    public static string CAN_NOT_MOVE = "間違った場所です。 もう一度試してください。";
    public static string TARGET_HORSE_IS_PARTNER = "この馬はパートナー馬です。";
    public static string INVALID_SEASON = "現在、入厩することはできません。";
    public static string INVALID_LEADER_PARTNER = "無効なリーダー馬です。";
    public static string ON_FINISH_LINK_ACCOUNT = string.Empty;
    /// <summary>
    /// Three slots: {0} is the horse name, {1} the text placed before で, and {2} the number of
    /// weeks to full recovery. A Format call with fewer than three arguments throws
    /// FormatException. The whole message is wrapped in 「」.
    /// </summary>
    public static string SHOW_GRAZING = "「{0}が、{1}で全治{2}週の怪我をしてしまったようです、完治まで放牧をしますね」";
    public static string DEFAULT_ERROR = "エラー";
    public static string HAVE_NO_RACE_COMBILITY = "このレースには登録できません";
    public static string RETIRED = "再試行してください。";
    public static string THIS_GACHA_IS_OUT_OF_STOCK = "このガチャは在庫切れです。";
    /// <summary>
    /// The destination month, May, is written into the text rather than taken from a value.
    /// </summary>
    public static string MESSAGE_MUST_NEXT_TURN = "5月まで進みます。";
    /// <summary>
    /// {0} is a month and {1} a week number:
    /// string.Format(MESSAGE_MUST_NEXT_TURN_FOAL_ENTER_STABLE, 3, 2) yields 3月2週ですが、入厩してよろしいですか？
    /// </summary>
    public static string MESSAGE_MUST_NEXT_TURN_FOAL_ENTER_STABLE = "{0}月{1}週ですが、入厩してよろしいですか？";
    public static string QUEST_NOW_RUNNING = "このクエストは受注済みです。";
    public static string QUEST_HAS_RECEIVED_GIFT = "このクエストの報酬は取得済みです。";

    public static string MESSAGE_QUIT_APP = "ゲームを終了しても宜しいでしょうか？";

    public static string MESSAGE_HORSE_NAME_USED = "馬名は使用されておりますので、\n他の名前で入力してください。";
    #endregion
    // Purchase Item
    public static string CHARACTER_NAME = "山田 花子";
    /// <summary>
    /// The purchase texts are pieces rather than whole sentences. MESSAGE_CONFIRM_PURCHASE starts
    /// with a space and MESSAGE_PURCHASE_FAIL with the particle を, and neither has a slot, so the
    /// item name has to be concatenated in front of them.
    /// </summary>
    public static string TITLE_CONFIRM_PURCHASE = "購入の確認";
    public static string MESSAGE_CONFIRM_PURCHASE = " を購入しても\nよろしいですか？";
    public static string TITLE_BUY_FINISH = "お知らせ";
    /// <summary>
    /// It starts with two \n escapes, leaving a blank line between whatever precedes it and the
    /// instruction to collect from the present box.
    /// </summary>
    public static string MESSAGE_BUY_FINISH = "\n\nプレゼントボックスよりお受け取り下さい。";
    public static string MESSAGE_PURCHASE_FAIL = "を購入は失敗しました! 購入し直しますか？";

    public static string LABEL_LOCK_PARTNER = "パートナーに選んでいます";
    public static string LABEL_LOCK_OTHERS_PARTNER = "既にほかの馬のパートナーです";
    public static string LABEL_LOCK_CAN_NOT_JOIN_BATTLE_RACE = "Your horse can not join this battle!";
    public static string LABEL_LOCK_NOT_ENOUGH_MATING_COUNT = "配合回数が足りません";
    public static string LABEL_LOCK_NOT_UPGRADE_RARITY = " これ以上レアリティ強化できません";

    /// <summary>
    /// [number] is a token, not a Format slot, so string.Format leaves it unchanged. It sits inside
    /// a yellow span before the counter 頭.
    /// </summary>
    public static string CONTENT_NAVI_SELECT_CARD_UPGRADE_RARITY =
        "レアリティ強化に使用する馬を[c][FFFF33][number]頭[-][/c]選択してください\n使用した馬はいなくなります。";

    /// <summary>
    /// It uses the same [number] token as CONTENT_NAVI_SELECT_CARD_UPGRADE_RARITY. The last line is
    /// a pink warning that the operation cannot be undone.
    /// </summary>
    public static string CONTENT_NAVI_SELECT_FOUR_CARD = "以下の[c][FFFF33][number]頭[-][/c]を消費して、\n" +
        "レアリティを強化します。\nよろしいですか？\n[c][FF779CFF]この操作は取り消せません[-]";

    /// <summary>
    /// Unlike the two rarity texts above, this one uses {0} for the horse count, so it is filled
    /// with string.Format rather than token replacement.
    /// </summary>
    public static string CONTENT_TALK_SHOW_MATERIAL =
        "以下の [c][ffff00]{0}頭[-] と消費して、\n配合回数を強化します。\nよろしいですか？\n[c][FF779CFF]この操作は取り消せません[-]";

    /// <summary>
    /// {0} counts the horses of rarity R or above among those chosen. SELL_HORSE_CONFIRM_HIGH_RARE
    /// asks the same question for selling.
    /// </summary>
    public static string CONTENT_TALK_SHOW_CONFIRM_HIGH_RARE = "レアR以上の馬が [c][ffff00]{0}頭 [-]含まれています。\n" +
        "このまま強化してもよろしいですか？";

    /// <summary>
    /// {0} is how many horse skills must be chosen for deletion. CONTENT_TALK_SHOW_LIST_SKILL
    /// carries the same request without color tags.
    /// </summary>
    public static string MESSAGE_REMOVE_SKILL =
        "新たに馬スキルを習得しました。\n特性所持枠がいっぱいです。\n[c][ffff00]削除する馬スキル[-]を[c][ffff00]{0}[-]個選択してください。";

    public static string CONTENT_TALK_SHOW_LIST_SKILL = "新たに馬スキルを習得しました\n馬スキル所持枠がいっぱいです\n削除するスキルを{0}つ選択してください";
    /// <summary>
    /// {0} is the removed skill, shown in pink, and {1} the learned skill, shown in yellow. The
    /// arguments must be passed in that order, removed first.
    /// </summary>
    public static string CONTENT_TALK_SHOW_AFTER_CHANGE_SKILL = "馬スキル [c][E8718B]{0}[-] を削除し、\n馬スキル [c][ffff00]{1}[-] を習得しました。";
    public static string MESSAGE_CONFIRM_CHANGE_SKILL = "以下の内容で決定しますが\nよろしですか？\n[c][e579af]この操作は取り消せません。[-]";
    public static string MESSAGE_CHANGE_SKILL_SUCCESSFUL = "削除が完了しました。";
    public static string TEXT_TRAINING = "調教";
    public static string TEXT_RACE = "レース";
    public static string TEXT_GACHA_USING = "消費数";
    public static string TEXT_GACHA_TICKET = "チケット";
    public static string TEXT_RP_TICKET = "チケット";
    public static string TEXT_DR_COIN = "ＤＲコイン";
    /// <summary>
    /// This text uses a backslash followed by n (written \\n in source), not the newline escape
    /// used by other texts. The value holds no real line breaks unless that sequence is converted
    /// before display. Its color spans switch between a red highlight and a dark body color by
    /// opening new [c][hex] tags.
    /// </summary>
    public static string TEXT_DESCRIPTION_PRESENT = "コインで購入したアイテム以外\\n" +
                                                    "のものには[c][cd0000]受取期間[-][c][c][2e231e]が設定され\\n" +
                                                    "ている場合があります。\\nプレゼントボックスに届いてか\\nら[c][cd0000]60日間以内[-][c][c][2e231e]に受け取りを行わ\\n" +
                                                    "なかった場合、プレゼントは消\\n滅し、受け取ることができなく\\n" +
                                                    "なりますのでご注意ください。";

    /// <summary>
    /// Same backslash-n convention as TEXT_DESCRIPTION_PRESENT. The later pieces joined with + each
    /// start with that sequence, so none of them adds a real newline.
    /// </summary>
    public static string TEXT_DESCRIPTION_LINK_ACCOUNT =
        "メールアドレス、Facebook、twitter\\nのいずれかを利用して[c][c06179]アカウント登録[-][/c]\\nを行うことができます。" +
        "\\n\\nアカウント登録を行なうと機種変更\\nをした場合や、アプリを誤って削除\\nしてしまった場合でもデータを引き" +
        "\\n継ぐことができます。\\n\\nすでに認証コードを受け取っている\\n方は「[c][b2b200]認証コードの入力[-][/c]」より\\nアカウント登録を行ってください。" +
        "\\n\\n認証コードを忘れた方には、「認証コードを送付」でコードを再度受け取れます。";

    /// <summary>
    /// {0} is the item name and {1} the horse name, each in its own blue quoted span.
    /// MESSAGE_TITLE_USE_ITEM_RARITY_FOR_HORSE takes its arguments in the same order.
    /// </summary>
    public static string MESSAGE_TITLE_USE_ITEM_MATING_FOR_HORSE =
        "[c][00749a]「{0}」[-][/c] を使用して\n[c][00749a]「{1}」[-][/c] を配合強化します。";

    public static string MESSAGE_TITLE_USE_ITEM_RARITY_FOR_HORSE =
        "[c][00749a]「{0}」[-][/c] を使用して\n[c][00749a]「{1}」[-][/c] をレアリティ強化します。";

    public static string TEXT_MESSAGE_RETRY_GACHA = "TEXT_MESSAGE_RETRY_GACHA";

    /// <summary>
    /// {0} is the other user's name and is followed by the honorific さん.
    /// </summary>
    public static string TEXT_INVITE_FRIEND = "{0} さんにフレンド申請を送ってもよろしいでしょうか？";
    public static string SELL_HORSE_CONFIRM_HIGH_RARE = "レアR以上の馬が{0}頭含まれています。このまま売却してもよろしいですか？";
    public static string TEXT_SELL_HORSE_CONFIRM = "選択した所持馬を、売却します。よろしいですか？";
    public static string TEXT_MESSAGE_CONFIRM_RETRY_GACHA = "もう一度{0}引きますか？";
    /// <summary>
    /// The square brackets around {0} are literal characters, so the formatted name appears in
    /// brackets; string.Format acts only on the braces.
    /// </summary>
    public static string TEXT_DETAIL_VIEW_FRIEND_CONFIRM_POPUP = "[{0}]さんの牧場へ行きますか？";
    public static string TEXT_MATERIAL_HORSE_AUTO_COMBINATION = "レアリティ強化に使用されました。\n（この馬は入手できません。）";

    public static string TEXT_REMAIN_GACHA = "残り";
    public static string TEXT_NUMBER = "回";

    /// <summary>
    /// {0} is the number of horses auto-upgraded on receiving presents, shown in an orange span.
    /// </summary>
    public static string TEXT_TITLE_RECEIVED_PRESENT_BOX = "[c][ff5a00]{0}[-]頭は自動強化されました。";

    public static string TEXT_TITLE_RECEIVED_NOT_RARITY = "プレゼントを受け取りました。";
    public static string TEXT_TIME = "日目";
    /// <summary>
    /// {0} is today's stamp bonus here, while MESSAGE_LOGIN_STAMP_RECEIVED's {0} is tomorrow's.
    /// </summary>
    public static string MESSAGE_LOGIN_STAMP_RECEIVING = "おはようございます、オーナー。\n本日のスタンプボーナスは、\n[c][ffff00]{0}[-] です。";
    public static string MESSAGE_LOGIN_STAMP_RECEIVED = "明日は[c][ffff00]{0}[-]\nが貰えるみたいですよ。\n絶対ログインしましょう！";

    /// <summary>
    /// Three slots: {0} is the next card's reward, {1} the DR coin amount still needed, and {2} the
    /// next card tier. With arguments "A", 500, "B", the text says A can be received and that 500
    /// more DR coins make the next card B.
    /// </summary>
    public static string MESSAGE_LOGIN_STAMP_PREDICT_RECEIVED = "明日から新しいスタンプカードですね" +
                                                                "\n[c][ffff00]{0}[-]\nが貰えるみたいですよ。" +
                                                                "\n（あと[c][ffff00]{1}DR[-]コインで、次は[c][ffff00]{2}[-]カードになりますよ！）";

    public static string TEXT_OFFICIAL_RACE = "TEXT_OFFICIAL_RACE";
    public static string TEXT_BATTLE_RACE = "TEXT_BATTLE_RACE";

    public static string ERROR_TEXT_TOO_LONG = "※全角8文字以内で入力してください。";

    public static string LABEL_REGISTRATION_TOURNAMENT_TITLE = "登録受付";

    public static string LABEL_VIEW_TIME_TOURNAMENT_TITLE = "結果発表";
    public static string LABEL_CONFIRM_JOIN_TOURNAMENT_TITLE = "確認";
    public static string LABEL_HORSE_SAVE_TITLE = "対戦馬管理表";
    public static string LABEL_HORSE_ENTRY_TITLE = "対戦馬選択";

    public static string LABEL_WAITING_RELAY = "発走待ち";
    /// <summary>
    /// REMAIN_TIME_MINUTE and REMAIN_TIME_HOUR each take one number:
    /// string.Format(REMAIN_TIME_HOUR, 2) gives あと2時間.
    /// </summary>
    public static string REMAIN_TIME_MINUTE = "あと{0}分";
    public static string REMAIN_TIME_HOUR = "あと{0}時間";
    /// <summary>
    /// {0} and {1} are the start and end of the tournament period, each on its own line with ～
    /// between them.
    /// </summary>
    public static string REMAIN_TIME_TOURNAMENT_VIEW = "トーナメント期間\n{0}\n～\n{1}";
    /// <summary>
    /// Each tournament stage text holds one {0} for the time left before the next stage.
    /// REMAIN_FINAL_TIME is the exception and has no slot.
    /// </summary>
    public static string REMAIN_QUALIFIER_TIME = "第回結果確定！\n次回戦まであと{0}";
    public static string REMAIN_QUARTER_TIME = "準々決勝結果確定！\n準決勝戦まであと{0}";
    public static string REMAIN_SEMI_TIME = "準決勝結果確定！\n準決勝戦まであと{0}";
    public static string REMAIN_FINAL_TIME = "決勝戦結果確定！";
    public static string CHARACTER_HOUR = "時間";
    public static string CHARACTER_MINUTE = "分";
    public static string LABEL_NO_RACE = "出走条件を満たしたレースがありません。";

    /// <summary>
    /// The coin and yen texts differ only in the currency word at the start.
    /// </summary>
    public static string LABEL_TUTORIAL_LEVEL_COIN =
        "コインを消費して、施設を[c][ea6074]レベルアップ[-][c][4a412e]させますか？";

    public static string LABEL_TUTORIAL_LEVEL_YEN =
        "エーンを消費して、施設を[c][ea6074]レベルアップ[-][c][4a412e]させますか？";

    /// <summary>
    /// Labels for currency held and currency spent; each yen label has a coin counterpart of the
    /// same shape.
    /// </summary>
    public static string LABEL_YOU_HAVE_YEN = "所持エーン";
    public static string LABEL_YOU_HAVE_COIN = "所持コイン";
    public static string LABEL_COST_UPGRADE_YEN = "消費エーン";
    public static string LABEL_TOURNAMENT_PLAYOFF = "予選　第{0}回戦";
    public static string LABEL_TOURNAMENT_QUARTER = "準々決勝";
    public static string LABEL_TOURNAMENT_SEMI = "準決勝 {0}";
    public static string LABEL_TOURNAMENT_FINAL = "決勝戦";
    public static string LABEL_COST_UPGRADE_COIN = "消費コイン";

    public static string LABEL_REPORT_TITLE_LAST_YEAR = "育成レポート(下半期)";

    public static string LABEL_REPORT_TITLE_CURRENT_YEAR = "育成レポート(上半期)";

    public static string LABEL_DEFAULT_MESSAGE_BOX_TITLE = "確認";
    public static string LABEL_CANCEL_RACE_POPUP_TITLE = "出走取りやめ確認";
    public static string LABEL_DEFAULT_MESSAGE_BOX_YES = "OK!";
    public static string LABEL_DEFAULT_MESSAGE_BOX_NO = "キャンセル";
    public static string LABEL_LOADING_TEXT = "ロード中です...";
    public static string LABEL_GACHA_OUT_OF_DRAW_NEED_RESET = "在庫切れです,リセットしてください。";
    public static string LABEL_NOT_AVAILABLE = "利用できません";
    /// <summary>
    /// It begins with a space so it can follow a track name directly: "東京" + TRACK_TAIL gives 東京
    /// 競馬場.
    /// </summary>
    public static string TRACK_TAIL = " 競馬場";

    /// <summary>
    /// Stat grade labels looked up by index. Index 0 holds no label, so grades start at 1. Indices
    /// 1 to 4 are G- to G++, and each later letter from F to B takes four slots in the same -,
    /// plain, +, ++ order. A adds AAA as a fifth slot, then S, SS and SSS end the list. The array
    /// has 33 entries: index 18 is C and index 32 is SSS. An index below 0 or above 32 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string[] LABEL_STATS_LEVEL = {
        string.Empty,
        "G-", "G", "G+", "G++",
        "F-", "F", "F+", "F++",
        "E-", "E", "E+", "E++",
        "D-", "D", "D+", "D++",
        "C-", "C", "C+", "C++",
        "B-", "B", "B+", "B++",
        "A-", "A", "A+", "A++", "AAA",
        "S", "SS", "SSS",
    };

    public static string LABEL_COPYRIGHT_TEXT = "©サンプルゲームス／VelroVia Inc.";

    /// <summary>
    /// Counter suffixes for horses (頭) and skills (個), appended after a number.
    /// </summary>
    public static string TEXT_COUNT_HORSE = "頭";
    public static string TEXT_COUNT_SKILL = "個";

    /// <summary>
    /// A placeholder shown instead of the description of a skill not yet obtained.
    /// </summary>
    public static string LABEL_NOT_OBTAINED_SKILL_DESCRIPTION = "? ? ?";

    public static string DEFAULT_HORSE_NAME = "テステス";

    // STABLE
    public static string LABEL_STABLES_CELL_NO_HORSE = "空き";
    /// <summary>
    /// {0} is the office level and {1} the stall level needed to unlock the cell.
    /// string.Format(LABEL_STABLES_CELL_NOT_ENOUGH_LEVEL, 2, 3) gives 事務所 Lv.2, 馬房 Lv.3 and で解放 on
    /// three lines.
    /// </summary>
    public static string LABEL_STABLES_CELL_NOT_ENOUGH_LEVEL = "事務所 Lv.{0}\n馬房 Lv.{1}\nで解放";
    /// <summary>
    /// It begins with the counter 頭 and has no slot, so the number of waiting foals has to be
    /// placed in front: 2 followed by this text reads 2頭の幼駒が入厩待ち.
    /// </summary>
    public static string LABEL_STABLES_YOUNG_HORSE_ENTER = "頭の幼駒が入厩待ち";
    /// <summary>
    /// Five joined literals explain auto-advance: untrained horses are trained automatically and
    /// the week moves on. A yellow note says it cannot run when a horse is highly fatigued or
    /// during a race week. The lone "\n" piece inserts a blank line before the final question.
    /// </summary>
    public static string MESSAGE_ENTRUST_AUTO_TRAINING_CONTENT =
        "週を進めるを実行すると\n" +
        "調教していない馬に自動で調教が行われ、翌週へ進みます\n" +
        "[c][FFE700]※疲労が高い馬がいる場合や、レース週には自動進行が行えません[-][/c]\n" +
        "\n" +
        "週を進めてよろしいですか？";
    public static string MESSAGE_ENTRUST_AUTO_TRAINING_REMEMBER = "次回アプリ起動まで、この確認を表示しない";

    public static string LABEL_AUTO_TRAINING_PARTNER_TITLE = "併せ調教";

    /// <summary>
    /// {0} is the number of horses in joint training. LABEL_AUTO_TRAINING_USE_SKILL_CONTENT's {0}
    /// is the number of training skills triggered.
    /// </summary>
    public static string LABEL_AUTO_TRAINING_PARTNER_CONTENT = "{0}頭併せ";

    public static string LABEL_AUTO_TRAINING_USE_SKILL_TITLE = "調教スキル";

    public static string LABEL_AUTO_TRAINING_USE_SKILL_CONTENT = "{0}つ発動";

    public static string LABEL_AUTO_TRAINING_COMBO_TITLE = "コンボ";

    public static string LABEL_AUTO_TRAINING_SCENARIO_TITLE = "調教シナリオ";

    public static string LABEL_AUTO_TRAINING_NEW_SKILL_TITLE = "スキル判明";

    public static string LABEL_AUTO_TRAINING_LEVELUP_SKILL_TITLE = "スキルLvアップ";

    /// <summary>
    /// A number kept as text: int.Parse(TIMER_THRESHHOLD_IN_SECOND_AS_STRING) gives 1440.
    /// Reassigning the field to a non-numeric value would make such a parse throw FormatException.
    /// </summary>
    public static string TIMER_THRESHHOLD_IN_SECOND_AS_STRING = "1440";

    public static string ENTER_STABLE_CHARACTER_TALK_BEGIN = "まずはこの子の名前を決めましょう。";

    public static string ENTER_STABLE_CHARACTER_TALK_NEXT = "最後に一緒に調教を行う\nパートナーを選択しましょう。";

    /// <summary>
    /// HEADER_OF_LOCK_PARTNER_SLOT_CONTENT and TAIL_OF_LOCK_PARTNER_SLOT_CONTENT wrap a level
    /// number. Header + 3 + tail gives 事務所 Lv.3 でアンロック, with the tail's trailing space kept.
    /// </summary>
    public static string HEADER_OF_LOCK_PARTNER_SLOT_CONTENT =
        "事務所 Lv.";

    public static string TAIL_OF_LOCK_PARTNER_SLOT_CONTENT = " でアンロック ";

    /// <summary>
    /// {0} is the current quality setting's display name. This variant recommends 早さ優先, which is
    /// MIN_SETTING's value, and warns that some videos will stop playing.
    /// </summary>
    public static string MESSAGE_QUANTITY_SETING_MIN = "現在「{0}」ですが\n" +
                                                       "ご利用の端末ではゲームを快適にご利用いただく為に\n" +
                                                       "画質設定「早さ優先」が推奨されます。\n" +
                                                       "一部動画などが再生されなくなりますが、変更してよろしいですか？\n" +
                                                       "画質設定はチュートリアル完了後、オプションからいつでも変更できます。";

    /// <summary>
    /// Same {0} slot as the previous text; this variant recommends 普通, which is NORMAL_SETTING's
    /// value.
    /// </summary>
    public static string MESSAGE_QUANTITY_SETING_NORMAL = "現在「{0}」ですが\n" +
                                                          "ご利用の端末ではゲームを快適にご利用いただく為に\n" +
                                                          "画質設定「普通」が推奨されます。\n" +
                                                          "変更してよろしいですか？\n" +
                                                          "画質設定はチュートリアル完後、オプションからいつでも変更できます。";

    /// <summary>
    /// The three slots have nothing between them, so string.Format concatenates the three arguments
    /// directly. It needs at least three arguments or it throws FormatException.
    /// TITLE_POST_RANK_NAME wraps a finishing place as （{0}着）, and TITLE_POST_HORSE_OWNER wraps a
    /// horse name and an owner name.
    /// </summary>
    public static string TITLE_POST_SCREEN_RECORD = "{0}{1}{2}";
    public static string TITLE_POST_RANK_NAME = "（{0}着）";
    public static string TITLE_POST_HORSE_OWNER = "「{0}（馬主{1}）」";

    /// <summary>
    /// Coat color names looked up by index. Index 0 has no name, so colors run from 1 to 9 in an
    /// array of 10 entries. The entries carry differing padding inside the strings: index 1 has a
    /// tab on both sides, index 2 only in front, and index 9 three spaces instead of a tab. Code
    /// that compares or trims these values has to account for the padding.
    /// </summary>
    public static string[] HorseColor =
    {
        string.Empty, "\t栗毛\t", "\t栃栗毛", "\t鹿毛", "\t黒鹿毛", "\t青鹿毛", "\t青毛\t", "\t芦毛\t", "\t白毛\t", "   月毛",
    };

    /// <summary>
    /// Holds the same text as HTTP.SUCCESS, but the two fields are independent.
    /// </summary>
    public static string REQUEST_STATUS_SUCCESS = "success";

    // JOCKEY
    public static string[] Jockey_Shirt_ColorName =
    {
        "白", "白", "黒", "赤", "青", "黄", "緑", "桃", "水", "紫", "薄紫", "鼠", "海老", "茶", "橙",
    };

    /// <summary>
    /// Shirt pattern names looked up by index, 23 entries. The color array just above,
    /// Jockey_Shirt_ColorName, has 15 entries and holds the same word at index 0 and index 1.
    /// </summary>
    public static string[] Jockey_Shirth =
    {
        "無地", "一本輪", "二本輪", "三本輪", "玉霰", "山形一本輪", "山形二本輪", "山形三本輪", "菱山形", "襷", "十字襷",
        "鋸歯形", "縦縞", "格子", "元禄", "ダイヤモンド", "うろこ", "星散", "蛇目散", "銭目散", "井桁絣", "帯", "山形帯",
    };

    /// <summary>
    /// Sleeve pattern names, 18 entries, in an order that differs from Jockey_Shirth. Index 4 is 玉霰
    /// for the shirt but 山形一本輪 here, so a shared index does not pick the same pattern in both
    /// arrays.
    /// </summary>
    public static string[] Jockey_Hand =
    {
        "無地", "一本輪", "二本輪", "三本輪", "山形一本輪", "山形二本輪", "山形三本輪", "菱山形", "縦縞", "格子", "元禄",
        "ダイヤモンド", "うろこ", "井桁絣", "玉霰", "星散", "蛇目散", "銭形散",
    };

    /// <summary>
    /// Display names of the three quality settings, highest first.
    /// </summary>
    public static string MAX_SETTING = "画質重視";
    public static string NORMAL_SETTING = "普通";
    public static string MIN_SETTING = "早さ優先";

    #region UTILITIES
    /// <summary>
    /// The text has no slot, so any count shown with it has to be concatenated in front.
    /// </summary>
    public static string REMAIN_TOTAL_CREATE_RACE = "レース 作成可能です";
    public static string TEXT_RANK_UP = "クラスアップ";
    public static string TEXT_LEVEL_UP = "レベルアップ";
    public static string TEXT_SKIP_VIDEO = "ビデオを読み込めません。\nスキップするにはタップしてください。";
    public static string TEXT_LOADING = "通信中。。。";
    /// <summary>
    /// {0} is the progress percentage: string.Format(TEXT_DOWNLOADING, 42) gives ダウンロード中：42%.
    /// </summary>
    public static string TEXT_DOWNLOADING = "ダウンロード中：{0}%";
    public static string TEXT_ITEM_LIMIT = "(当日)";
    public static string TEXT_NAME_TICKET_ONSEN = "入浴券";

    /// <summary>
    /// Only the ON label colors its status text, in blue; the OFF and unsupported labels are plain.
    /// </summary>
    public static string LABEL_PUSH_NOTIFICATION_ON = "現在の通知設定：[c][2B84F5]通知を受け取る[-]";
    public static string LABEL_PUSH_NOTIFICATION_OFF = "現在の通知設定：通知を受け取らない";
    public static string LABEL_PUSH_NOTIFICATION_NOT_SUPPORT = "現在の通知設定：端末の設定をご確認ください";

    public static string MESSAGE_NO_ENTRY_RESULT_RANKLIST = "「このレベルのオーナーは居ません」";
    #endregion
    #region BATTLE_RACE
    /// <summary>
    /// A suffix appended after a race name to form a cup title, so a name followed by this field
    /// ends in 杯.
    /// </summary>
    public static string BATTLE_RACE_CUP_TAIL_NAME = "杯";
    public static string MESSAGE_NO_BATTLE_RACE_FOR_REGISTER = "登録できるレースはまだありません";
    public static string MESSAGE_NO_BATTLE_RACE_FOR_VIEW = "観戦できるレースはまだありません";
    public static string MESSAGE_CONFIRM_CREATE_BATTLE_RACE_WITH_NO_HORSE = "出走登録をせずにレースの\nみを作成をしますか？";
    public static string MESSAGE_OWNER_HORSE_NOT_JOIN_BATTLE_RACE = "出走馬の登録がされていません。";
    public static string MESSAGE_OWNER_HORSE_JOIN_BATTLE_RACE = "出走馬の登録がされています";
    public static string MESSAGE_NOT_PUBLIC_BATTLE_RACE = "作成したレースはリストに掲載されません";
    public static string MESSAGE_PUBLIC_BATTLE_RACE = "作成したレースをリストに掲載します";
    public static string MESSAGE_CAN_JOIN_MULTI = "複数頭登録可能";
    public static string MESSAGE_CAN_NOT_JOIN_MULTI = "１頭登録可能";
    public static string MESSAGE_HAVE_NO_HORSE_JOIN_BATTLE = "対戦馬がいません。厩舎に行って馬詳細から対戦馬を保存しましょう";
    public static string MESSAGE_HAVE_NO_HORSE_ENOUGH_CONDITION_JOIN_BATTLE_RACE = "条件に合う対戦馬がいません";
    public static string MESSAGE_CREATE_BATTLE_RACE_SUCCESSFUL = "レースを作成しました";
    public static string MESSAGE_CONFIRM_HORSE_SAVE_JOIN_BATTLE_RACE = "この対戦馬でレースに登録しますか？";
    public static string MESSAGE_JOIN_BATTLE_RACE_SUCCESSFUL = "レースに登録しました！";
    public static string MESSAGE_CANNOT_FIND_BATTLE_RACE_BY_RACE_CODE = "入力されたIDに該当するレースがみつかりませんでした";
    public static string MESSAGE_UPDATE_BATTLE_RACE_PUBLIC_SUCCESSFUL = "募集を公開しました";
    public static string MESSAGE_UPDATE_BATTLE_RACE_NOT_PUBLIC_SUCCESSFUL = "募集を非公開にしました";
    public static string MESSAGE_BATTLE_RACE_HAS_ALREADY_REGISTER = "既に出走登録済です。\n出走時間になったら\nレース観戦にいきましょう";
    public static string MESSAGE_CONFIRM_REGISTER_BATTLE_RACE = "このレースに出走しますか？1度登録した場合、発走まで登録を取り消すことはできません";
    public static string MESSAGE_CONFIRM_RACE_CODE_COPIED = "レースIDをコピーしました";
    public static string MESSAGE_WARNING_BATTLE_RACE_IS_FULL_GATE = "頭数が最大に達しているため登録することができませんした";

    /// <summary>
    /// {0} is the race ID to share. The literal ends with two hashtags after a newline, so the ID
    /// appears mid-text.
    /// </summary>
    public static string CONTENT_SHARE_TO_TWITTER = "ユーザー対戦で遊ぼう！ID: {0}\n#ダビロー #ダービーロード";

    public static string LABEL_LOCK_NOT_ENOUGH_CONDITION = "出走条件を満たしていません";
    /// <summary>
    /// LABEL_LOCK_ALREADY_JOIN_BATTLE and LABEL_LOCK_ALREADY_JOIN_TOURNAMENT hold identical text,
    /// with {0} for the race name, but remain separate fields.
    /// </summary>
    public static string LABEL_LOCK_ALREADY_JOIN_BATTLE = "この対戦馬は「{0}」に\n出走済みです。";
    public static string LABEL_LOCK_ALREADY_JOIN_TOURNAMENT = "この対戦馬は「{0}」に\n出走済みです。";
    public static string LABEL_LOCK_ALREADY_JOIN_IN_THE_PAST = "過去のトーナメントに登録している為、\n登録できません";
    public static string MESSAGE_USER_HAS_ALREADY_CREATE_MAX_BATTLE = "これ以上レースを作成することができません。発走後に再度レースの作成ができるようになります";
    /// <summary>
    /// Both cancellation messages equal MESSAGE_SUCCESS_CANCEL_RACE's text, yet each can be changed
    /// independently.
    /// </summary>
    public static string MESSAGE_SUCCESS_CANCEL_BATTLE_RACE = "レース登録を取り消しました";
    public static string MESSAGE_SUCCESS_CANCEL_OFFICIAL_RACE = "レース登録を取り消しました";
    public static string MESSAGE_WARNING_HAVE_HORSE_BASE_IN_LIST = "同じ馬を選べることができません。\n再度選んでください。";
    /// <summary>
    /// {0} is the maximum number of horses allowed in the list.
    /// </summary>
    public static string MESSAGE_WARNING_MAX_HORSE_IN_LIST = "登録する馬は最大{0}頭までです";
    /// <summary>
    /// The two literals join into 出走！他は{0}頭, so string.Format with 3 gives 出走！他は3頭.
    /// LABEL_HAS_BEEN_RACED is the same opening without the remainder.
    /// </summary>
    public static string LABEL_HAS_BEEN_RACED_WITH_REMAIN_HORSE = "出走！" +
                                                                  "他は{0}頭";

    public static string LABEL_HAS_BEEN_RACED = "出走！";
    public static string LABEL_COUNT_NOT_VIEW = "レース 観戦可能です";
    public static string MESSAGE_Add_TO_RACE_ENTRY = "対戦リストに掲載します。";
    #endregion
    #region FARM

    /// <summary>
    /// {0} is the next class name, shown in a yellow span inside 「」.
    /// </summary>
    public static string LABEL_HEAD_RANK_UP_POPUP =
        "オーナー、 おめでとうございます!\n次のクラス[FFFF00]「{0}」[-]\nヘの昇格条件を満たしました。\nさっそく昇格しましょう!";

    public static string LABEL_HEADER_RANK_UP_REWARD = "昇格報酬";
    /// <summary>
    /// {0} is the class being promoted to. The closing note says promotion is also available from
    /// the ranking.
    /// </summary>
    public static string LABEL_RANK_UP_BOTTOM_CONFIRM_MESSAGE = "「{0}」へ昇格します。\nよろしいですか?\n(ランキングからいつでも昇格できます)";
    #endregion

    #region HTTP
    /// <summary>
    /// Key names kept as plain lowercase strings in a nested static class, reached as
    /// TextDefine.HTTP.NAME. Most values are snake_case words such as app_version and endpoint_id.
    /// </summary>
    public static class HTTP
    {
        public static string SUCCESS = "success";
        public static string STATUS = "status";
        public static string ERROR = "error";
        public static string DATA = "data";
        public static string HEADER = "header";
        public static string EVENT_ICON = "event_icons";
        public static string RES = "res";
        public static string TOKEN = "token";
        public static string APP_VERSION = "app_version";
        public static string ENDPOINT_ID = "endpoint_id";
        public static string UDID = "udid";
        public static string AGE = "age";
        public static string AUTO_NEXT_TURN_RACED = "auto_next_turn_raced";
        public static string AUTO_NEXT_TURN_TO_MAY = "auto_next_turn_to_may";
        public static string AUTO_NEXT_TURN_TRAINED = "auto_next_turn_trained";
        public static string BLOOD = "blood";
        public static string CARD_INFO = "card_info";
        public static string CHARACTER_SERIF = "character_serif";
        public static string CLASS = "class";
        public static string CONFIRM_KEY = "confirm_key";
        public static string CONTENT = "content";
        /// <summary>
        /// The field is named DART but its value is dirt, so anything matching on the text must use
        /// dirt.
        /// </summary>
        public static string DART = "dirt";
        public static string DEBUT = "debut";
        public static string FLOW = "flow";
        public static string GRASS = "grass";
        public static string HISTORY = "history";
        public static string HORSE = "horse";
        public static string HORSES = "horses";
        /// <summary>
        /// HORSE_1 and HORSE_2 hold horse1 and horse2, with no underscore in the values.
        /// </summary>
        public static string HORSE_1 = "horse1";
        public static string HORSE_2 = "horse2";
        public static string HORSE_STATUS = "horse_status";
        public static string JOCKEY_INFO = "jockey_info";
        public static string LIST_FRIEND_REQUEST = "list_friend_request";
        public static string LIST_PRIZE = "list_prize";
        public static string MATING_EVALUATION = "mating_evaluation";
        public static string MATING_SCORE = "mating_score";
        public static string MSG = "msg";
        public static string NAME = "name";
        public static string PATTERN = "pattern";
        public static string PRINT_NAME = "print_name";
        public static string PRINT_STOCK = "print_stock";
        public static string PRINT_WINNING_MONEY = "print_winning_money";
        public static string RACE = "race";
        public static string RACEBOOK = "racebook";
        public static string REPRESENTIVE_RACE = "representive_race";
        public static string RETIRED_RACE = "retired_race";
        public static string REVIEW = "review";
        public static string SHORT_DISTANCE = "short_distance";
        public static string SKILL = "skill";
        public static string SKILL_INFO = "skill_info";
        public static string STOCK_TYPE = "stock_type";
        public static string TEXT_COLOR = "text_color";
        public static string THEORIES = "theories";
        public static string THEORY = "theory";
        public static string TROPHY = "trophy";
        public static string TURN = "turn";
        public static string TURN_KEY = "turn_key";
        public static string WON_STAKE_RACES = "won_stake_races";
    }
    #endregion

    #region ASSET_NAME
    /// <summary>
    /// A struct with a single static field and no instance data; the field is reached as
    /// TextDefine.AssetName.IntroVideo, and creating an instance adds nothing.
    /// </summary>
    public struct AssetName
    {
        public static string IntroVideo = "drOP.mp4";
    }
    #endregion

    #region NOTIFICATION
    /// <summary>
    /// A non-static class holding only static strings. BUILD_FINISH and UPGRADE_FINISH take {0} for
    /// a facility name; the two collection messages have no slot.
    /// </summary>
    public class Notification
    {
        public static string BUILD_FINISH = "牧場で「{0}」の建築が完了したよ";
        public static string UPGRADE_FINISH = "牧場で「{0}」のレベルアップが完了したよ";
        public static string COLLECT_ITEM = "畑が作物でいっぱいになったよ、回収しよう";
        public static string COLLECT_YEN = "観光施設の売り上げがいっぱいになったよ、回収しよう";
    }
    #endregion

    #region HORSE_STATS_JP
    /// <summary>
    /// Display names of horse stats and condition values. VALUE_CHANGE, VALUE_UP and VALUE_DOWN are
    /// sentence pieces: SPEED + VALUE_CHANGE + VALUE_UP gives スピードがアップ.
    /// </summary>
    public class HorseStatsJP
    {
        public static string SPEED = "スピード";
        public static string STAMINA = "スタミナ";
        public static string POWER = "パワー";
        public static string PHYSICAL = "体力";
        public static string SPIRIT = "精神力";
        public static string GUTS = "根性";
        public static string FLEXIBILITY = "柔軟性";
        public static string GATE = "ゲート";
        public static string TEMPER = "気性";
        public static string WEIGHT = "馬体重";
        public static string TIRED = "疲労";
        public static string CONDITION = "調子";
        public static string POPULAR = "人気";

        public static string VALUE_CHANGE = "が";
        public static string VALUE_UP = "アップ";
        public static string VALUE_DOWN = "ダウン";

        /// <summary>
        /// Endings for CONDITION and TIRED: CONDITION + VALUE_CHANGE + CONDITION_UP gives 調子があがった。,
        /// and TIRED + VALUE_CHANGE + TIRED_DOWN gives 疲労が回復した。.
        /// </summary>
        public static string CONDITION_UP = "あがった。";
        public static string CONDITION_DOWN = "下がった。";

        public static string TIRED_UP = "溜まった。";
        public static string TIRED_DOWN = "回復した。";
    }
    #endregion

    #region HORSE_SEX
    /// <summary>
    /// MALE and FEMALE carry the same values as LABEL_MALE and LABEL_FEMALE further down: the sex
    /// symbol in a blue or red tag pair. Each copy is a separate field.
    /// </summary>
    public class HorseSex
    {
        public static string MALE = "[c][2D95EE]牡[-][/c]";
        public static string FEMALE = "[c][E14567]牝[-][/c]";
    }
    #endregion

    #region WEATHER_CONDITION
    /// <summary>
    /// The field normal holds the word for cloudy weather; the others name snow, sunny, light rain,
    /// rain and a random choice.
    /// </summary>
    public static class WeatherCondition
    {
        public static string snow = "雪";
        public static string sunny = "晴れ";
        public static string normal = "曇り";
        public static string littleRain = "小雨";
        public static string rain = "雨";
        public static string random = "ランダム";
    }
    #endregion

    #region STRING_UTIL
    /// <summary>
    /// Name prefixes that each end in an underscore, so appending an identifier gives a distinct
    /// name per kind. horseInfoItem + "12" is Horse_12, while simpleHorseInfoItem + "12" is
    /// HorseInfo_12.
    /// </summary>
    public static class EventItemNaming
    {
        public static string horseInfoItem = "Horse_";
        public static string horseGachaInfoItem = "HorseGacha_";
        public static string simpleHorseInfoItem = "HorseInfo_";
        public static string horseMatingItem = "HorseMating_";
        public static string horseBaseRecover = "HorseRecover_";
        public static string horseBaseUpgrade = "HorseUpgrade_";
        public static string horseJoinRaceItem = "HorseJoinRace_";
        public static string jockeyItem = "Jockey_";
        public static string raceJockeyItem = "RaceJockey_";
        public static string raceItem = "Race_";
        public static string raceDetailItem = "RaceDetail_";
        public static string questItem = "Quest_";
        public static string presentItem = "Present_";
        public static string friendItem = "Friend_";
        public static string houseItem = "House_";
        public static string shopItem = "Shop_";
        public static string gachaDrawItem = "GachaDraw_";
        public static string feedingItem = "Feeding_";
        public static string trainingItem = "Training_";
        public static string nullName = string.Empty;

        /// <summary>
        /// Prefixes for the gacha buttons, ending in an underscore in the same style.
        /// </summary>
        public static string button_gacha_normal = "ButtonGachaNormal_";
        public static string button_gacha_set = "ButtonGachaSet_";
    }
    #endregion

    #region EVENT_KEYWORD_NAMING
    /// <summary>
    /// Event keyword strings. UpdateUserStatus, UpdateBadgeNumber and UpdateEventImage share the
    /// Update_ prefix.
    /// </summary>
    public static class EventKeywordNaming
    {
        public static string UpdateUserStatus = "Update_UserStatus";
        public static string UpdateBadgeNumber = "Update_BadgeNumber";
        public static string UpdateEventImage = "Update_EventImage";
        public static string ShopItemGetSaleTime = "ShopItem_GetSaleTime";
        public static string StartupAPI = "startup_api";
        /// <summary>
        /// The value repeats StartupAPI's text after the onclose: prefix as a written-out literal.
        /// Renaming StartupAPI's value does not change this one, so the two have to be edited
        /// together.
        /// </summary>
        public static string RecallAPIOnClose = "onclose:startup_api";

        /// <summary>
        /// Both end in an underscore, ready for an identifier to be appended, like the item
        /// prefixes above.
        /// </summary>
        public static string FarmState = "Farm_State_";
        public static string StableState = "Stable_State_";
    }
    #endregion

    #region NEW_TEXT_NAME_COLOR
    /// <summary>
    /// It starts with the particle に, so a date is placed in front; a date followed by this text
    /// reads as received on that date.
    /// </summary>
    public static string TEXT_DATE_UPDATE = "に受け取りました";
    public static string TEXT_DAY = "日";

    public static string TEXT_REMIAN = "あと";
    public static string TEXT_GACHA = "ガチャ";
    public static string TEXT_MINUTE = "分";
    public static string TEXT_SECOND = "秒";

    /// <summary>
    /// A zero duration written in the same hour, minute and second units that CHARACTER_HOUR,
    /// TEXT_MINUTE and TEXT_SECOND supply.
    /// </summary>
    public static string TEXT_DEFAULT_TIMER = "0時間0分0秒";

    /// <summary>
    /// {0} is the round of a step-up gacha: string.Format(TEXT_ROUND_STEPUP_OMAKE, 2) gives 2周目限定.
    /// </summary>
    public static string TEXT_ROUND_STEPUP_OMAKE = "{0}周目限定";
    public static string TEXT_OMAKE = "おまけ";
    public static string TEXT_ROUND = "回目";

    // FOR STABLE
    public static string LABEL_UNIT_TICKET = "部";

    /// <summary>
    /// The object particle を, used to join an item name to a verb phrase.
    /// </summary>
    public static string LABLE_PREFIX = "を";

    public static string TEXT_ZERO_CHARACTER = "0";
    #endregion

    #region DEFINED_TEXT
    public static string LABEL_SKILL_OPEN = "判明";
    public static string LABEL_SKILL_ADDED = "習得";
    public static string LABEL_SKILL_REMOVE = "削除";
    public static string LABEL_CURRENCY_MAI = "枚";

    public static string LABEL_TRAINING_GRASS_TRACK = "芝";
    public static string LABEL_TRAINING_DIRT_TRACK = "ダート";
    public static string LABEL_TRAINING_POLY_TRACK = "ポリトラック";
    public static string LABEL_TRAINING_WOODCHIP_TRACK = "ウッドチップ";
    public static string LABEL_TRAINING_UPHILL_TRACK = "坂路";
    public static string LABEL_TRAINING_POOL_TRACK = "プール";
    public static string LABEL_TRAINING_GATE_TRACK = "ゲート";
    public static string LABEL_TRAINING_TREADMILL_TRACK = "トレッドミル";
    public static string LABEL_TRAINING_WATER_TREADMILL_TRACK = "ウォータートレッドミル";
    public static string LABEL_TRAINING_FOREST_TRACK = "森林馬道";
    public static string LABEL_TRAINING_HEATED_POOL = "温水プール";
    public static string LABEL_TRAINING_OBSTACLE = "障害練習";
    public static string LABEL_TRAINING_SWIMMING_POOL = "スイミングプール";

    public static string LABEL_NO_DATA = "なし";
    public static string LABEL_NO_VALUE = string.Empty;

    /// <summary>
    /// Unit suffixes appended after a number; 1600 + TEXT_METER_UNIT gives 1600m.
    /// </summary>
    public static string TEXT_METER_UNIT = "m";
    public static string TEXT_KILOGAM_UNIT = "kg";

    /// <summary>
    /// TEXT_HEAD_TITLE_WEEK and TEXT_WEEK wrap a week number: 第 + 3 + 週 gives 第3週. TEXT_All_TIME
    /// and TEXT_WIN count races run and wins, as in 10戦3勝.
    /// </summary>
    public static string TEXT_HEAD_TITLE_WEEK = "第";
    public static string TEXT_WEEK = "週";
    public static string TEXT_MONTH = "月";
    public static string TEXT_WEEK_AFTER = "週間後";
    public static string TEXT_WEEK_BEFORE = "週前";
    public static string TEXT_All_TIME = "戦";
    public static string TEXT_WIN = "勝";

    /// <summary>
    /// Same values as HorseSex.FEMALE and HorseSex.MALE.
    /// </summary>
    public static string LABEL_FEMALE = "[c][E14567]牝[-][/c]";
    public static string LABEL_MALE = "[c][2D95EE]牡[-][/c]";

    public static string LABEL_LAST_RACE = "前走";
    public static string LABEL_NEXT_RACE = "次走";
    public static string LABEL_RACE_WINNER_POSITION = "優勝";
    public static string LABEL_RACE_PASS_POSITION = "通過";
    public static string LABEL_RACE_LOST_POSITION = "敗退";
    public static string LABEL_RACE_THIS_WEEK = "今週";
    public static string LABEL_RACE_LATER_WEEK = "週後";
    public static string LABEL_RACE_NOW = "出走!";
    public static string LABEL_RACE_COURSE_OUTER_DIRECTION = "（外）";

    public static string LABEL_NO_HORSE_JOIN_TOURNAMENT = "出走登録なし";
    /// <summary>
    /// The leading space lets it follow a horse name directly; {0} is the number of other horses.
    /// </summary>
    public static string LABEL_NUM_HORSE_REMAIN_JOIN_TOURNAMENT = " 他{0}頭";
    public static string LABEL_IN_ENTRY_MODE_TOURNAMENT = "エントリー受付中！";
    public static string LABEL_NOT_SHOW_HORSE_NAME_TOURNAMENT = "未定";

    public static string LABEL_FARM_CANT_RESERVE = "この施設は取り壊しできません";
    public static string LABEL_FARMER_NOT_ENOUGH = "現場監督が足りません";
    /// <summary>
    /// {0} is the level from which the facility can be built.
    /// </summary>
    public static string LABEL_FARM_BUILD_REQUIRED = "レベル{0}から建設可能";
    public static string LABEL_FARM_BUILD_MAXIMUM = "この施設はこれ以上建築できません";
    public static string LABEL_FARM_BUILD_LOCKED = "この施設は現在建築できません";

    public static string LABLE_OMAKE_PRESENT = "おまけは「プレゼントボックス」へお届けしました。";

    public static string LABEL_RACE_POSITION = "着";
    public static string LABEL_MOST_POPULAR = "1人気優勝";
    public static string LABEL_CHAMPIONSHIP = "優勝";

    /// <summary>
    /// TEXT_MAN is 万 (ten thousand) and TEXT_MAN_MAN is 億 (a hundred million). Combined with
    /// TEXT_YEN, an amount reads like 12万エーン.
    /// </summary>
    public static string TEXT_YEN = "エーン";
    public static string TEXT_MAN = "万";
    public static string TEXT_MAN_MAN = "億";
    public static string TEXT_AGE = "歳";
    public static string TEXT_YES = "はい";
    public static string TEXT_NO = "いいえ";
    public static string TEXT_FREE = "無料";
    /// <summary>
    /// TEXT_CHARGE_HEADER and TEXT_CHARGE_FOOTER wrap a medal count: header + 5 + footer gives
    /// メダルを5消費します。
    /// </summary>
    public static string TEXT_CHARGE_HEADER = "メダルを";
    public static string TEXT_CHARGE_FOOTER = "消費します。";

    public static string LABEL_BREEDING_HORSE_TYPE = "繁殖牝馬";
    public static string LABEL_STALLION_HORSE_TYPE = "種牡馬";
    public static string LABEL_FOAL_HORSE_TYPE = "幼駒";

    /// <summary>
    /// {0} is an ordinal count: string.Format(LABEL_REMAIN_CREATE_RACE, 2) gives 2回目.
    /// </summary>
    public static string LABEL_REMAIN_CREATE_RACE = "{0}回目";

    public static string LABEL_FRIEND = "フレンド";
    public static string LABEL_PARTNER = "パートナー";
    public static string LABEL_TRAINING_EASY = "馬なり";
    public static string LABEL_TRAINING_NORMAL = "普通";
    public static string LABEL_TRAINING_HARD = "一杯";
    public static string LABEL_TEXT_FARM = "牧場";

    public static string LABEL_TEXT_NICKNAME = "オーナー";

    /// <summary>
    /// Same text as CAN_NOT_MATING, including the leading space, but a separate field.
    /// </summary>
    public static string CARD_BREEDING_COUNT_IS_ZERO = " 配合回数が足りません";

    /// <summary>
    /// TEXT_GACHA_FREE and TEXT_PREE both hold Free.
    /// </summary>
    public static string TEXT_GACHA_FREE = "Free";
    public static string TEXT_ONE_GACHA = "連ガチャる";
    public static string TEXT_TEN_GACHA = "ガチャる";
    public static string TEXT_MATING_UP = "評価が高いほど\n強い仔馬が\n生まれるかも！？";

    public static string TEXT_NONE_POSITION = "位置を特定せずにつける";
    public static string TEXT_BEFORE_POSITION = "前につける";
    public static string TEXT_AFTER_POSITION = "後ろにつける";

    public static string TEXT_NAME_PROFILE = "厩舎";
    public static string TEXT_PREE = "Free";
    #endregion

    #region FACILITIES
    public static string MESSAGE_FULL_HORSE_STABLE = "やることがないので、週を進めましょう！";
    public static string MESSAGE_HAVE_NOT_STABLE = "競走馬がいないので、週を進めましょう！";
    /// <summary>
    /// {0} is the horse name. The leading space and the \n breaks put the name, the grazing status
    /// and the prompt to advance the week on three lines.
    /// </summary>
    public static string MESSAGE_HORSE_TRAINING_GRAZING = " {0}は\n現在放牧中です。\n週を進めてください。";
    public static string MESSAGE_SAVE_HORSE = "競走馬の保存に成功しました";
    public static string MESSAGE_RETIRE_HORSE = "この馬を引退させますか？";
    public static string MESSAGE_SELL_HORSE_SUCCESS = "売却しました";
    public static string MESSAGE_UPGRADE_CARD = "ランクアップさせますか？";
    public static string MESSAGE_SELECT_SKILL = "どのスキルを選択しますか？";
    public static string MESSAGE_SELECT_MATING_HORCE_FEMALE = "タップして牝馬を選択してください";
    public static string MESSAGE_SELECT_MATING_HORCE_MALE = "タップして牡馬を選択してください";
    /// <summary>
    /// The limits of 10 horses and 5 skills per horse are written only into these texts.
    /// </summary>
    public static string MESSAGE_MAX_SELECT_CARD = "選べる馬は最大10頭までです";
    public static string MESSAGE_MUST_SELECT_SKILL = "スキル枠は1頭につき最大で5つまでです。スキルは消すこともできます。";
    /// <summary>
    /// States that one breeding count each is consumed from the stallion and the mare.
    /// </summary>
    public static string MESSAGE_REQUEST_MATING = "牡馬・牝馬の配合回数を１づつ消費します\n配合を行ってよろしいですか？";
    public static string MESSAGE_REQUEST_MATING_TUTORIAL = "繁殖馬の配合回数を消費しても繁殖馬はいなくなりません\nお気に入りの繁殖馬を手に入れ、名馬を生産しましょう!";
    public static string MESSAGE_MAX_TEXT_1 = "8文字以内で設定してください";
    public static string MESSAGE_MAX_TEXT_2 = "全角カナ[２]～[8]文字以内で入力してください。";
    public static string MESSAGE_OK = "成功!";
    public static string MESSAGE_SEND_GIF_CODE = "プレゼントの受け取りに成功しました";
    public static string MESSAGE_REGENERATE_POINT = "Rポイントを回復しました！";
    /// <summary>
    /// The timeout and internal error texts end with a reconnect question; MESSAGE_404_NOT_FOUND
    /// does not.
    /// </summary>
    public static string MESSAGE_CONNECT_TIME_OUT = "接続がタイムアウトになりました。 再接続をしますか？";
    public static string MESSAGE_404_NOT_FOUND = "サーバーへ接続するに問題があります。";
    public static string MESSAGE_INTERNAL_SERVER_ERROR = "内部サーバー問題が発生しています。 再接続をしますか？";
    #endregion
    #region BINGO
    /// <summary>
    /// {0} is the total event points here, and in TEXT_BINGO_COMPLETE_LINE the number of completed
    /// bingo lines; each sits in a yellow span.
    /// </summary>
    public static string TEXT_BINGO_EFFECT_POINT_CURRENT = "合計[c][ffff00]{0}[-][/c]イベントポイント獲得！";
    public static string TEXT_BINGO_COMPLETE_LINE = "[c][ffff00]{0}[-][/c]ビンゴ達成！";
    #endregion
    #region COMPOSE_ITEM
    /// <summary>
    /// {0} is the number held, shown inside parentheses.
    /// </summary>
    public static string TEXT_ITEM_COMPOSE_HAVING_NUMBER = "(所待: {0})";
    /// <summary>
    /// {0} is the dish being cooked. TEXT_ITEM_COMPOSE_TIME_PROCESS's {0} is the remaining time.
    /// </summary>
    public static string TEXT_ITEM_COMPOSE_TITLE_COOKING = "現在[c][FFCC00]{0}[-][/c]を調理中...";
    public static string TEXT_ITEM_COMPOSE_TIME_PROCESS = "あと {0}";
    public static string TEXT_ITEM_COMPOSE_CAN_HAVEST = "HAVEST";
    #endregion
    #region RACE_INFO_CELL
    public static string RACE_INFO_CANNOT_JOIN_BECAUSE_ROAMING = "輸送の為、出走できません.";
    #endregion
    #region LUNCH_GACHA
    public static string TEXT_LUNCH_GACHA_ANIM_OPEN_IN_FARM_OR_STABLE = "オーナー、お昼ごはんの時間です！\nランチタイムガチャを引きに行きましょう！";

    public static string TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_BEST = "オーナー、大当たりです！\n[c][ffff00]ランチタイムガチャがもう一回引けるようになりました！[-][/c]";
    public static string TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_NORMAL = "ブースト！\n[c][ffff00]10分間獲得賞金1.5倍です！[-][/c]";
    public static string TEXT_LUNCH_GACHA_ANIM_OPEN_AFTER_RACE_MISS = "残念・・・。\n[c][ffff00]また挑戦してくださいね！[-][/c]";

    /// <summary>
    /// An identifier string rather than display text.
    /// </summary>
    public static string GACHA_ID_FOR_LUNCH_GACHA = "lunchGachaID";
    #endregion

    #region SocialNetwork

    /// <summary>
    /// The _URL fields are web pages on Facebook and Twitter. The _APP_URL fields use the apps' own
    /// URI schemes, which resolve only where a handler for that scheme is registered.
    /// </summary>
    public static string FACEBOOK_FANAGE_URL = "https://m.facebook.com/example.game/";
    public static string FACEBOOK_APP_URL = "fb://page/?id=000000000000000";
    public static string TWITTER_URL = "https://mobile.twitter.com/example_game";
    public static string TWITTER_APP_URL = "twitter://user?screen_name=example_game";

    #endregion

    /// <summary>
    /// Builds the skip notice with the given text between 「 and 」, assigns it to MESSAGE_HELP_SKIP
    /// and returns that same value. The call both changes the shared field and hands the new text
    /// back.
    /// </summary>
    public static string SetTextSkip(string text)
    {
        // The assignment expression evaluates to the assigned string, and that is what is
        // returned. SetTextSkip("OFF") makes MESSAGE_HELP_SKIP read シナリオスキップを「OFF」にしました。 followed
        // by the two menu lines, and it stays so for every later reader until the next call. A
        // null argument concatenates as no text, giving 「」.
        return TextDefine.MESSAGE_HELP_SKIP = "シナリオスキップを「" + text + "」にしました。\nメニューのオプションから、\nいつでも「ON」「OFF」が切り替えられます。";
    }

    /// <summary>
    /// Holds the same text as CHARACTER_NAME in the purchase section; the two are independent
    /// fields.
    /// </summary>
    public static string MAIN_CHARACTER_NAME = "山田 花子";

    /// <summary>
    /// Two avatar image addresses that differ only in the trailing number of the file name.
    /// </summary>
    public static string DEFAULT_CHARACTER_1_URL = "http://demo.game.example/img/event/chara_avatar/chara_avatar_1.png";
    public static string DEFAULT_CHARACTER_2_URL = "http://demo.game.example/img/event/chara_avatar/chara_avatar_2.png";

    #region BATTLE_TEXTURE_NAME
    /// <summary>
    /// Texture and sprite names rather than display text; only the race grade names in the middle
    /// of this region are shown to players.
    /// </summary>
    public static string BATTLE = "title_hdr_UserBattle";
    public static string TOURNAMENT = "title_hdr_Tournament";
    public static string CREATE_RACE = "title_hdr_FreeRace";
    public static string BATTLE_VIEW_RACE = "base_WoodBtn_eyecatch2";
    public static string BATTLE_REGISTER_RACE = "base_WoodBtn_eyecatch1";
    public static string OFFICIAL_RACE = "raceGrade_OfficialRace";
    public static string FREE_BATTLE = "raceGrade_FreeBattle";
    public static string ICON_TOURNAMENT = "icon_Tournament";
    public static string RACE_GRADE_MAIDEN_NEW_NAME = "新馬";
    public static string RACE_GRADE_NOT_WIN_NAME = "未勝利";
    public static string RACE_GRADE_CLASS_1_NAME = "500万";
    public static string RACE_GRADE_CLASS_2_NAME = "1000万";
    public static string RACE_GRADE_CLASS_3_NAME = "1600万";
    public static string RACE_GRADE_CLASS_OP_NAME = "OP";
    public static string RACE_GRADE_CLASS_OP_SP_NAME = "OP特別";
    public static string RACE_GRADE_CLASS_STAKES_NAME = "重賞";
    public static string RACE_GRADE_GI_NAME = "GI";
    public static string RACE_GRADE_GII_NAME = "GII";
    public static string RACE_GRADE_GIII_NAME = "GIII";
    /// <summary>
    /// Race list icon names. The _OFF and _ON pairs for slope and trophy name the two states of one
    /// icon.
    /// </summary>
    public static string SPRITE_NAME_GRASS = "icon_racelist_turf";
    public static string SPRITE_NAME_DIRT = "icon_racelist_dirt";
    public static string SPRITE_NAME_LEFT = "icon_racelist_left";
    public static string SPRITE_NAME_RIGHT = "icon_racelist_right";
    public static string SPRITE_NAME_STRAIGHT = "icon_racelist_straight";

    public static string SPRITE_NAME_SLOPE_OFF = "icon_racelist_slope_off";
    public static string SPRITE_NAME_SLOPE_ON = "icon_racelist_slope_on";

    public static string SPRITE_NAME_TROPHY_OFF = "icon_racelist_trophy_off";
    public static string SPRITE_NAME_TROPHY_ON = "icon_racelist_trophy_on";
    #endregion

    /// <summary>
    /// Image names that differ only in the trailing rank number 1, 2 or 3.
    /// </summary>
    public static string rank_Primary = "img_text_Rank_1";
    public static string rank_Range = "img_text_Rank_2";
    public static string rank_Senior = "img_text_Rank_3";
    public static string MESSAGE_DELETE_FRIEND = "フレンドを削除しますか？";
    public static string MESSAGE_REQUEST_FRIEND = "フレンド依頼を出しました";

    /// <summary>
    /// Despite the field name, the text asks whether to remove a building.
    /// </summary>
    public static string MESSAGE_REMOVE_HORSE = "この建物を撤去しますか？";
}
