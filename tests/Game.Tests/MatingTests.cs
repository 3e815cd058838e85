// Mating: the pair picked from the lists, its evaluation and blood table, the mating with its productions and foal, the
// recover-count detour, the breeding simulation from the gacha, and back.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// In the "game" collection, so it never runs in parallel with the other game tests.
/// </summary>
[Collection("game")]
public class MatingTests
{
    /// <summary>
    /// Closes the login stamp panel before tapping the home popup's mating button, then waits for
    /// the Mating_New scene.
    /// </summary>
    static void OpenMating(GameHarness game)
    {
        game.LogIn();
        TutorialTests.CloseLoginStamp(game);
        game.Tap("HomePopup/btnMating");
        game.Scene("Mating_New");
    }

    /// <summary>
    /// Finds the list row whose horse has the given user card id, or null while it is not listed;
    /// the null-conditional skips rows whose horseData is not set yet.
    /// </summary>
    static HorseInfoItemManager Row(int id)
    {
        return Object.FindObjectsOfType<HorseInfoItemManager>().FirstOrDefault(r => r.horseData?.user_card_id == id);
    }

    /// <summary>
    /// Waits for the row to exist, lets 45 frames pass before tapping its game object through
    /// UICamera, and lets one more frame pass so callers can read the picked state at once.
    /// </summary>
    static void Pick(GameHarness game, int id)
    {
        game.RunUntil(() => Row(id) != null, 600, "the row of horse " + id);
        game.Frames(45);
        UICamera.Tap(Row(id).gameObject);
        game.Frames(1);
    }

    static string Text(GameHarness game, string name)
    {
        return game.Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The evaluation number is drawn as digit sprites named "num_Red_L_" plus the digit; stripping
    /// the prefix and joining them turns a "6" and a "5" sprite into "65".
    /// </summary>
    static string Score(GameHarness game)
    {
        return string.Concat(game.Find("mainMating/colorNumber").GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Replace("num_Red_L_", "")));
    }

    [Fact]
    public void MatingAPickedPairShowsItsEvaluationAndBloodThenBreedsAFoal()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenMating(game);
            // Opens the stallion list, from which horse 31 is picked as the male.
            game.Tap("btnbgDefaultM");
            Pick(game, 31);
            game.RunUntil(() => game.Find("parentListHorseMale/HorseItem/horseName") != null, 300, "the stallion's card");
            Assert.Equal("ミドリノオウ", Text(game, "parentListHorseMale/HorseItem/horseName"));
            // Once the male is picked, the prompt label names it and asks for a partner.
            Assert.Equal("ミドリノオウの配合相手を選んでください", Text(game, "lblTextMessage"));

            game.Tap("btnbgDefaultF");
            // The mare list loads for the chosen stallion; mare 41's breed total point of 65 is
            // the same number the evaluation shows below.
            game.RunUntil(() => Row(41) != null, 600, "the mares for the stallion");
            Assert.Equal(65, Row(41).horseData.breed_total_point);
            Pick(game, 41);
            // Waits for both the evaluation row and the sprite score, since one can appear before
            // the other.
            game.RunUntil(() => game.Find("gridEvalution/EvalutionItem/lblName") != null && Score(game) == "65", 300, "the evaluation");
            Assert.Equal("ミドリノハナ", Text(game, "parentListHorseFemale/HorseItem/horseName"));
            // Compares the first evaluation item's name and point together as one tuple.
            Assert.Equal(("ニックス", "6"), (Text(game, "EvalutionItem/lblName"), Text(game, "EvalutionItem/lblPoint")));
            Assert.NotNull(game.Find("EffectHorseFoalRare"));
            // The request button is enabled only after both parents are set.
            Assert.True(game.Find("btnRequestMating").GetComponent<UIButton>().isEnabled);

            game.Tap("btnBlood");
            // Waits until the dam's name label is filled and not just present.
            game.RunUntil(() => game.Find("panelTreeMating/lblMoreHahaName") != null && Text(game, "lblMoreHahaName") != "", 300, "the blood table");
            Assert.Equal(("ミドリノオウ", "ミドリノハナ"), (Text(game, "lblMoreTitiName"), Text(game, "lblMoreHahaName")));
            Assert.Equal("ミドリ系", Text(game, "lblMoreTitiTitiStock"));
            // Tapping the filter background behind the blood table closes it.
            game.Tap("filterBackground");
            game.RunUntil(() => game.Find("panelTreeMating") == null, 300, "the blood table closed");

            // The horse count before mating lets the test check that exactly one horse is added.
            int horses = game.Server.World.Arr("horses").Count;
            game.Tap("btnRequestMating");
            game.Tap("messageBoxYesNo/buttonYes");
            game.RunUntil(() => game.Find<MatingProducation>() != null, 300, "the mating production");
            game.RunUntil(() => game.Find<FoalBirthProduction>() != null, 300, "the birth production");
            // By the time the birth production appears, the mating production is gone.
            Assert.Null(game.Find<MatingProducation>());
            Assert.True(game.Find<FoalBirthProduction>().GetComponent<Animator>().IsTriggerSet("forl_birth_SR"));

            // The foal the client got from the reply, looked up in the server's world by its id.
            HorseEntity foal = MatingManagar_New.Instance.horseFoalEntity;
            JsonObject born = game.Server.World.Find("horses", "id", foal.id);
            Assert.Equal(horses + 1, game.Server.World.Arr("horses").Count);
            // The stored horse is a foal whose sire and dam ids are the picked 31 and 41.
            Assert.Equal(("foal", 31, 41), ((string)born["kind"], (int)born["titi_id"], (int)born["haha_id"]));
            // The client's foal matches the server's sex, has rarity 3 and an empty name.
            Assert.Equal(((int)born["sex"], 3, ""), (foal.sex, foal.rarity, foal.name));
            // Both parents' count_breeding as the server holds it after the mating: 2 for the
            // stallion, 1 for the mare.
            Assert.Equal((2, 1), ((int)game.Server.World.Find("horses", "id", 31)["count_breeding"], (int)game.Server.World.Find("horses", "id", 41)["count_breeding"]));
            game.RunUntil(() => game.Find("PopupSelif(Clone)/textArea") != null, 600, "the guide's line");
            // The guide's line picks its sex word from foal.sex: 2 gives the first word, any other
            // value the second.
            Assert.Equal("元気な" + (foal.sex == 2 ? "牡" : "牝") + "の仔馬が生まれました！レア度★3です。", Text(game, "PopupSelif(Clone)/textArea"));

            game.Tap("PopupSelif(Clone)");
            // Escape leaves the mating scene for the Farm.
            Engine.PressKey(KeyCode.Escape);
            game.Scene("Farm");
        }
    }

    [Fact]
    public void AHorseWithNoMatingsLeftIsLockedAndItsRecoverGoesToTheListAndBack()
    {
        using (GameHarness game = new GameHarness())
        {
            // Set before login, so the mare arrives with no matings left and its row shows the
            // lock title.
            game.Server.World.Find("horses", "id", 41)["count_breeding"] = 0;
            OpenMating(game);
            game.Tap("btnbgDefaultM");
            Pick(game, 31);
            game.Tap("btnbgDefaultF");
            game.RunUntil(() => Row(41) != null, 600, "the mares");
            Assert.Equal("配合回数が足りません", Text(game, "HorseDetail/lblLockTitle"));

            // The recover button leaves for ListCarryHorse with this mare already on its recover
            // panel.
            game.Tap("HorseDetail/directRecoverMatingCountBtn");
            game.Scene("ListCarryHorse");
            game.RunUntil(() => game.Find("horseBaseToRecoverMatingObj/lblHorseName") != null && Text(game, "horseBaseToRecoverMatingObj/lblHorseName") != "",
                600, "the recover panel");
            Assert.Equal("ミドリノハナ", Text(game, "horseBaseToRecoverMatingObj/lblHorseName"));

            // Back returns to Mating_New, and the stallion picked before the detour is still the
            // chosen male.
            game.Tap("recoverMatingObj/backButton");
            game.Scene("Mating_New");
            game.RunUntil(() => Row(41) != null, 600, "the mares again");
            Assert.Equal(31, MatingManagar_New.Instance.GetHorseMaleId);
        }
    }

    [Fact]
    public void TheSimulationFromTheGachaRatesItsCardWithAMareAndGoesBack()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            TutorialTests.CloseLoginStamp(game);
            // GachaFinal is loaded directly instead of being reached through the home screen.
            AutoFade.LoadLevelQuick("GachaFinal");
            game.RunUntil(() => game.Find("GachaMenuObject0") != null, 600, "the gacha menu");
            game.Tap("btnBreedingSimulation");
            game.Scene("Mating_New");
            // In the simulation the male comes from the gacha card, so only the mare is picked.
            Pick(game, 41);
            // The score is 60 here, against 65 for horses 31 and 41, because the male is the gacha
            // card.
            game.RunUntil(() => game.Find("mainMating/colorNumber") != null && Score(game) == "60", 300, "the simulated evaluation");
            Assert.Equal("ガチャノホシ", Text(game, "parentListHorseMale/HorseItem/horseName"));
            Assert.Equal("配合シミュレーション", Text(game, "lblTitle"));
            // The simulation has no request button, and its blood button is disabled.
            Assert.Null(game.Find("btnRequestMating"));
            Assert.False(game.Find("btnBlood").GetComponent<UIButton>().isEnabled);

            // Escape returns to the gacha screen that opened the simulation.
            Engine.PressKey(KeyCode.Escape);
            game.Scene("GachaFinal");
        }
    }
}
