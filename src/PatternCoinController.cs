/*
 * When it starts, spawns one coin as a child at each configured local position and passes on the
 * type and doubling flag given to Init. Init therefore has to be called before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternCoinController : MonoBehaviour
{
    [SerializeField]
    public List<Vector3> coinPositions;

    [SerializeField]
    private GameObject coinPrefab;

    private CoinController.CoinType type;
    private bool doubling;

    public void Init(CoinController.CoinType type, bool doubling = false)
    {
        this.type = type;
        this.doubling = doubling;
    }

    void Start()
    {
        foreach (var coinPosition in coinPositions)
        {
            InstantiateCoin(coinPosition);
        }
    }

    private void InstantiateCoin(Vector3 position)
    {
        GameObject coin = Instantiate(coinPrefab);
        coin.transform.SetParent(transform);
        // The positions are local, so the pattern moves with this object.
        coin.transform.localPosition = position;
        var coinController = coin.GetComponent<CoinController>();
        coinController.Init(type, doubling);
    }
}
