/*
 * Gives each spawned coin pattern a coin type picked from the current score, plus the doubling
 * flag. It tracks pyramid and star ultimates through the shape begin and end events.
 */
using UnibusEvent;
using UnityEngine;

public class SpawnerCoinController : SpawnerSubscriber
{
    private bool isDoubling;
    private bool isLightSpeed;
    [SerializeField]
    private IntVariable scoreInGame;

    protected override void Init()
    {
        isDoubling = false;
        HandleUltimates();
        base.Init();
    }

    private void HandleUltimates()
    {
        this.BindUntilDisable<Shape>(ShapeController.Identifier + ShapeController.Event.DO_ULTIMATE, shape =>
        {
            switch (shape)
            {
                case Shape.PYRAMID:
                    // Only patterns spawned while this is true start doubled; coins already alive
                    // follow the pyramid events themselves.
                    isDoubling = true;
                    break;
                case Shape.STAR:
                    isLightSpeed = true;
                    break;
            }
        });
        this.BindUntilDisable<ShapeEndUltimateEvent>(ShapeController.Identifier + ShapeController.Event.END_ULTIMATE, shapeEndUltimateEvent =>
        {
            var shape = shapeEndUltimateEvent.Shape;
            switch (shape)
            {
                case Shape.PYRAMID:
                    isDoubling = false;
                    break;
                case Shape.STAR:
                    isLightSpeed = false;
                    break;
            }
        });
    }

    private CoinController.CoinType GetCurrentCoinType()
    {
        // The star ultimate forces gold whatever the score.
        if (isLightSpeed)
        {
            return CoinController.CoinType.GOLD;
        }
        // A score of 1000 or less gives bronze, up to 2000 gives silver, and anything above gives
        // gold; for example, 1500 gives silver.
        if (scoreInGame.Value <= 1000)
        {
            return CoinController.CoinType.BRONZE;
        }
        if (scoreInGame.Value <= 2000)
        {
            return CoinController.CoinType.SILVER;
        }
        return CoinController.CoinType.GOLD;
    }

    protected override void HandleInstance(GameObject instance)
    {
        // Every spawned instance needs a PatternCoinController, and the flag it receives is passed
        // on to each coin it creates.
        var coinController = instance.GetComponent<PatternCoinController>();
        coinController.Init(GetCurrentCoinType(), isDoubling);
    }
}
