// User battle jobs: the user battle menu, preparing a race, registering, viewing, choosing by saved horse.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[Collection("game")]
public class UserBattleTests
{
    static void OpenUserBattle(GameHarness game)
    {
        game.LogIn();
        game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 600, "the farm shown");
        game.Load("UserBattle");
    }

    [Fact]
    public void TheMenuOpensItsScenesAndGoesBackToTheFarm()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenUserBattle(game);
            foreach ((string button, string scene) in new[] { ("btnBattleRegister", "BattleRegister"), ("btnBattleView", "BattleView"),
                ("btnHorseInfoView", "ChooseBattleByHorseSave") })
            {
                game.Scene("UserBattle");
                game.Tap(button);
                game.Scene(scene);
                game.RunUntil(() => !ScriptLongLoadingManager.Instance.inTransition, 600, scene + " shown");
                game.Load("UserBattle");
            }
            game.Scene("UserBattle");
            game.Tap("btnBack");
            game.Scene("Farm", 6000);
        }
    }

    [Fact]
    public void CreateIsOffOnceTheRaceLimitIsReached()
    {
        using (GameHarness game = new GameHarness())
        {
            JsonArray races = game.Server.World.Arr("battle_races");
            foreach (int id in new[] { 801, 802, 803 })
            {
                JsonObject mine = (JsonObject)races[0].DeepClone();
                mine["race_id"] = id;
                mine["race_owner_id"] = game.Server.World.User["id"].DeepClone();
                races.Add(mine);
            }
            OpenUserBattle(game);
            UserBattleManager menu = null;
            game.RunUntil(() => (menu = game.Find<UserBattleManager>()) != null && !menu.btnBattleCreate.GetComponent<UIButton>().isEnabled, 600, "Create turned off");
        }
    }
}
