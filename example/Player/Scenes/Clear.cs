// Scene "clear" (build index 2): results, local and world ranking.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    public static void Clear()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();

        // Results and local ranking.
        Transform canvas = Kit.Canvas("ClearCanvas").transform;
        GameObject ranking = Kit.Ui("Ranking", canvas);
        ranking.Add<Ranking>()
            .Set("ScoreResult", Kit.Tmp("ScoreResult", ranking.transform).gameObject)
            .Set("TimeResultScore", Kit.Tmp("TimeResult", ranking.transform).gameObject)
            .Set("first", Kit.Text("First", ranking.transform).gameObject)
            .Set("second", Kit.Text("Second", ranking.transform).gameObject)
            .Set("third", Kit.Text("Third", ranking.transform).gameObject);
        GameObject blocks = Kit.Ui("GameOverScore", canvas);
        Kit.Text("Text", blocks.transform);
        blocks.Add<GameOverScore>();
        GameObject total = Kit.Ui("TotalScore", canvas);
        Kit.Text("Text", total.transform);
        total.Add<TotalScore>();

        // Re buttons and keys.
        var re = Kit.Go("Re").Add<Re>();
        Kit.Button("Restart", canvas, re.OnRestartButtonClicked, "Restart");
        Kit.Button("End", canvas, re.OnENDButtonClicked, "End");
        Kit.Button("Title", canvas, re.OnTitleButtonClicked, "Title");
        Kit.Go("ClearKeySystem").Add<ClearKeySystem>();

        // Dwell controls: GameTitle returns to Title, the end area quits.
        GameObject gameTitle = Kit.Image("GameTitle", canvas).gameObject;
        Kit.Text("Text", gameTitle.transform, "Title");
        Slider titleSlider = Kit.Slider("TitleSlider", gameTitle.transform, 0, 4);
        gameTitle.Add<GameTitle>()
            .Set("system", gameTitle.Audio(Kit.Clip("system")))
            .Set("SLIDER", titleSlider.gameObject);
        GameObject endArea = Kit.Image("EndArea", canvas).gameObject;
        Kit.Text("Text", endArea.transform, "End");
        var touchEnd = endArea.Add<GametouchEnd>();
        Kit.Slider("EndSlider", endArea.transform, 0, 4).gameObject.Add<EndSlider>().Set("T", touchEnd);

        // World ranking: its canvas (same sorting order, so the button that hides it stays reachable) and the rank panel prefab.
        GameObject worldCanvas = Kit.Canvas("WorldDataCanvas").gameObject;
        Kit.Image("Background", worldCanvas.transform);
        Text youdata = Kit.Text("Youdata", worldCanvas.transform);
        GameObject rankList = Kit.Ui("RankList", worldCanvas.transform);
        GameObject rankPanel = Kit.Image("RankPanel", null).gameObject;
        Kit.Text("Text", rankPanel.transform);
        Kit.Prefab(rankPanel);
        worldCanvas.Inactive();
        var world = Kit.Go("WorldDataManager").Add<worlddatamanager>()
            .Set("ranknum", 10)
            .Set("WorldDataCanvas", worldCanvas)
            .Set("Youdata", youdata)
            .Set("parent", rankList)
            .Set("rankpanel", rankPanel);

        // Reward canvas (CupSystem hides it on Awake).
        GameObject reward = Kit.Canvas("RewardCanvas").gameObject;
        Kit.Image("Reward", reward.transform);
        var cup = Kit.Go("CupSystem").Add<CupSystem>().Set("RewardCanvas", reward);

        // Their buttons: a second press hides each canvas again.
        Kit.Button("WorldRanking", canvas, world.WorldRankingButton, "World Ranking");
        Kit.Button("Cup", canvas, cup.CupClicked);
    }
}
