/*
 * Builds one row of obstacles across three slots, or, in the STAR ultimate, a single light-speed
 * wall. Init records the ultimate and inverted flags, drops walls for locked skins and, unless
 * skipGeneration is set, fills the row. Each slot gets nothing, the wall matching the player's
 * shape (both count as an exit), another shape's wall or a metamorpher, and a metamorpher may span
 * several slots. Random choices come from RandomGenerator components set up with weight arrays,
 * and every instance is placed and scaled before being passed to the instantiated listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class ObstacleEvent : UnityEvent<GameObject>
{
    public GameObject instance;
}

public class ObstaclesController : MonoBehaviour
{
    public GameObject obstacleParent;
    public GameObject metamorpherPrefab;
    public GameObject inverterPrefab;
    public GameObject wallLightSpeedPrefab;
    public List<ShapeDefinition> wallPrefabs;
    [SerializeField]
    private UnlockedSkinsVariable unlockedSkins;
    [SerializeField]
    private bool skipGeneration;
    /// <summary>
    /// The distance between slot centres in the obstacle parent's local space.
    /// </summary>
    public float radius = 2.518182f;
    [SerializeField]
    private ShapeVariable currentShape;

    private bool isInUltimate;
    private bool isInverted;
    private Shape currentPlayerShape;
    private ObstacleEvent instantied;
    private RandomGenerator sizeRG;
    private RandomGenerator exitRG;
    private RandomGenerator specialRG;
    private RandomGenerator anyRG;
    private RandomGenerator lightSpeedRG;

    public void Init(Shape currentPlayerShape, bool isInUltimate, bool isInverted)
    {
        this.isInUltimate = isInUltimate;
        this.isInverted = isInverted;
        this.currentPlayerShape = currentShape.Value;
        // Filtering runs before generation so neither exits nor attacks use a locked wall; it
        // rewrites wallPrefabs itself, so a repeated call filters the already filtered list.
        RemoveLockedShapes();
        if (!skipGeneration)
        {
            GenerateContent();
        }
    }

    public void AddListenerInstantiated(UnityAction<GameObject> callback)
    {
        if (instantied == null)
        {
            instantied = new ObstacleEvent();
        }
        instantied.AddListener(callback);
    }

    private void InvokeListenerInstantiated(GameObject instance)
    {
        if (instantied != null)
        {
            instantied.Invoke(instance);
        }
    }

    private void InitializeSizeRG()
    {
        sizeRG = gameObject.AddComponent<RandomGenerator>();
        // During an ultimate only the first entry has weight, and it becomes size 1, so no
        // metamorpher spans several slots.
        if (isInUltimate)
        {
            sizeRG.Init(new float[] { 1f, 0f, 0f });
        }
        else
        {
            // Alignement = 35/50
            // Double = 15/50
            // Triple = 10/50
            sizeRG.Init(new float[] { 0.7f, 0.3f, 0.2f });
        }
    }

    private void InitializeExitRG()
    {
        exitRG = gameObject.AddComponent<RandomGenerator>();
        // Only index 1, the player's own wall, carries weight; index 0 would leave the slot empty.
        exitRG.Init(new float[] { 0f, 1f });
    }

    private void InitializeSpecialRG()
    {
        specialRG = gameObject.AddComponent<RandomGenerator>();
        if (isInverted)
        {
            specialRG.Init(new float[] { 0.3f, 0.7f });
        }
        else
        {
            specialRG.Init(new float[] { 1f, 0f });
        }
    }

    private void InitializeAnyRG()
    {
        anyRG = gameObject.AddComponent<RandomGenerator>();
        // The entries are exit, special and attack; inversion moves weight from special to attack,
        // 0.15 to 0.05 and 0.35 to 0.45.
        if (isInverted)
        {
            anyRG.Init(new float[] { .5f, .05f, .45f });
        }
        else
        {
            anyRG.Init(new float[] { .5f, .15f, .35f });
        }
    }

    private void InitializeLightSpeedRG()
    {
        lightSpeedRG = gameObject.AddComponent<RandomGenerator>();
        lightSpeedRG.Init(new float[] { .33f, .33f, .33f });
    }

    private void RemoveLockedShapes()
    {
        var filteredWallPrefabs = new List<ShapeDefinition>();

        foreach (ShapeDefinition wallPrefab in wallPrefabs)
        {
            if (!unlockedSkins.IsLocked(wallPrefab.shape))
            {
                filteredWallPrefabs.Add(wallPrefab);
            }
        }

        wallPrefabs = filteredWallPrefabs;
    }


    private void GenerateContent()
    {
        // The light-speed row is used only when the player is STAR and in ultimate; any other
        // ultimate still goes through the classic row.
        if (currentPlayerShape == Shape.STAR && isInUltimate)
        {
            GenerateLightSpeedContent();
        }
        else
        {
            GenerateClassicContent();
        }
    }

    private void GenerateLightSpeedContent()
    {
        InitializeLightSpeedRG();
        var lightSpeedObstacle = lightSpeedRG.Get();
        InstantiateObstacle(wallLightSpeedPrefab, lightSpeedObstacle);
    }

    private void GenerateClassicContent()
    {
        InitializeSizeRG();
        InitializeExitRG();
        InitializeSpecialRG();
        InitializeAnyRG();

        int maxObstaclesAmount = 3;
        bool hasAnyExit = false;

        ObstacleType? lastObstacleType = null;

        var currentPlayerWallIndex = wallPrefabs.FindIndex(shapeDefinition => shapeDefinition.shape == currentPlayerShape);

        // On retire le wall de notre skin
        var attackWallPrefabs = new List<ShapeDefinition>(wallPrefabs);
        // The attack list excludes the player's own wall, so an attack wall can never count as an
        // exit, which IsAnExit relies on.
        attackWallPrefabs.RemoveAt(currentPlayerWallIndex);

        for (int i = 0; i < maxObstaclesAmount; i++)
        {
            ObstacleType? obstacleType = null;


            if (i == maxObstaclesAmount - 1 && !hasAnyExit)
            {
                ////La dernière case doit toujours avoir unexit
                Shape? wallShape;
                var prefab = GetExitPrefab(out obstacleType, out wallShape);
                // A null type means the exit is the empty slot itself, so nothing is instantiated.
                if (obstacleType != null)
                {
                    InstantiateObstacle(prefab, i);
                }
                lastObstacleType = obstacleType;

                // Pushes i past the last slot, ending the loop.
                i += 1;
            }
            else
            {
                // The slots still free from i onward cap the size: at i = 0 up to 3, at i = 2 only
                // 1.
                int maxSize = maxObstaclesAmount - i;
                int size = 0;
                // Sizes 1 and 3 are kept at once; a size of 2 is drawn again while there is no
                // exit and it would reach the last slot. At i = 1 it would fill slots 1 and 2 and
                // leave no room for the forced exit, whereas at i = 0 it covers slots 0 and 1 and
                // is kept.
                do
                {

                    // The size is one more than the index drawn from sizeRG, called with 0 and
                    // maxSize - 1.
                    size = sizeRG.Get(null, 0, maxSize - 1) + 1;
                    // On remplace le random s'il n'est pas nécessaire
                    // Ex si pas encore de sortie et i = 0 à la première now on va pas faire un double ou triple
                    if (size == 1 || size == maxObstaclesAmount)
                        break;
                } while (!hasAnyExit && i + size == maxObstaclesAmount);

                if (size == 1)
                {
                    Shape? wallShape;

                    // Exits are offered only while none exists yet; afterwards the slot is special
                    // or attack.
                    var prefab = GetAnyObstaclePrefab(lastObstacleType, attackWallPrefabs, !hasAnyExit, out obstacleType, out wallShape);
                    if (obstacleType != null)
                    {
                        InstantiateObstacle(prefab, i);
                    }

                    if (!hasAnyExit)
                    {
                        // Checked only until the first exit: an empty slot or the player's own
                        // wall counts, while an attack wall or a metamorpher does not.
                        hasAnyExit = IsAnExit(obstacleType, wallShape);
                    }
                }
                else
                {
                    //On peut générer un double ou un triple
                    var prefab = GetSpecialPrefab(lastObstacleType, out obstacleType);
                    // The multi-slot piece is always a metamorpher, stretched over size slots.
                    InstantiateObstacle(prefab, i, size);
                }
                lastObstacleType = obstacleType;
                // Moves to the last slot this obstacle covers; the loop's own i++ then reaches the
                // first slot not covered.
                i += size - 1;
            }
        }

    }


    private void InstantiateObstacle(GameObject prefab, int i, int size = 1)
    {
        var instance = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        instance.transform.SetParent(obstacleParent.transform, false);
        // Centres the piece across the slots it covers: with size 2 at i = 0, x is radius / 2,
        // midway between slots 0 and 1, and the x scale is 2.
        instance.transform.localPosition = new Vector3(i * radius + (size - 1) * radius / 2f, 0f, 0f);
        instance.transform.localScale = new Vector3(size, 1, 1);
        InvokeListenerInstantiated(instance);
    }

    private GameObject GetExitPrefab(out ObstacleType? obstacleType, out Shape? wallShape)
    {
        switch (exitRG.Get())
        {
            case 0:
                obstacleType = null;
                wallShape = null;
                return null;
            case 1:
                var currentPlayerWallIndex = wallPrefabs.FindIndex(shapeDefinition => shapeDefinition.shape == currentPlayerShape);
                obstacleType = ObstacleType.WALL;
                wallShape = wallPrefabs[currentPlayerWallIndex].shape;
                return wallPrefabs[currentPlayerWallIndex].prefab;
                default:
                throw new Exception("Could not load 'exit' prefab");
        }
    }

    private bool IsAnExit(ObstacleType? obstacleType, Shape? wallShape)
    {
        // True for an empty slot (type null) or for a wall whose shape equals the player's.
        return obstacleType == null || (wallShape != null && wallShape == currentPlayerShape);
    }

    private GameObject GetSpecialPrefab(ObstacleType? lastObstacleType, out ObstacleType? obstacleType)
    {
        obstacleType = ObstacleType.METAMORPHER;
        return metamorpherPrefab;
    }

    private GameObject GetAnyObstaclePrefab(ObstacleType? lastObstacleType, List<ShapeDefinition> wallPrefabsAvailable, bool includeExit, out ObstacleType? obstacleType, out Shape? wallShape)
    {
        int value;
        if (includeExit)
        {
            value = anyRG.Get();
        }
        else
        {
            // Works on a copy so the generator's stored weights stay unchanged; zeroing entry 0
            // removes the exit choice for this draw only, giving {0, .15, .35} when not inverted.
            var newValues = (float[])anyRG.Values.Clone();
            newValues[0] = 0;
            value = anyRG.Get(newValues);
        }

        switch (value)
        {
            case 0:   //EXIT
                return GetExitPrefab(out obstacleType, out wallShape);
            case 1: //SPECIAL
                wallShape = null;

                return GetSpecialPrefab(lastObstacleType, out obstacleType);
            case 2:   //ATTACK
                obstacleType = ObstacleType.WALL;
                // Random.Range with int bounds excludes the upper value, so any index in the list
                // can be chosen.
                var randomAttackPrefabDefinition = wallPrefabsAvailable[UnityEngine.Random.Range(0, wallPrefabsAvailable.Count)];
                wallShape = randomAttackPrefabDefinition.shape;
                return randomAttackPrefabDefinition.prefab;

            default:
                throw new Exception("Could not load 'any' prefab");
        }
    }
}
