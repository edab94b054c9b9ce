/*
 * Manages the player's shape. At start it trims the prefab list to unlocked skins. Metamorph
 * replaces the current child shape with a randomly chosen different one and updates the shared
 * shape variable. It then announces the change through a Unibus message, a local UnityEvent and a
 * GameEvent asset. Each new shape's shifter is hooked so the cached Animator and the speed
 * parameters follow skin swaps. Fail sets the animator's fail flag and broadcasts failure unless
 * DEBUG_MODE is on.
 */
using System;
using System.Collections.Generic;
using UnibusEvent;
using UnityEngine;
using UnityEngine.Events;

public class PlayerController : MonoBehaviour
{
    //Serialized variables
    public Shape currentShape;
    [SerializeField] private GameEvent playerFailEvent;
    [SerializeField] private GameEvent metamorphedEvent;
    [SerializeField] private ShapeVariable currentShapeVariable;
    public List<ShapeDefinition> playerPrefabs;
    [SerializeField] private UnlockedSkinsVariable unlockedSkins;

    //Private variables
    private Animator currentAnimator;
    private PlayerSpeedController playerSpeedController;
    private ShapeController currentShapeController;

    //Events
    private UnityEvent metamorphed;

    //Custom variables
    public bool DEBUG_MODE = true;
    
    //Getters
    public static string Identifier => "Player";

    public Shape CurrentShape
    {
        get => currentShape;
        set => currentShape = value;
    }

    public Animator CurrentAnimator => currentAnimator;

    public enum Event
    {
        METAMORPH,
        FAIL
    };

    // Start is called before the first frame update
    void Start()
    {
        currentAnimator = GetComponentInChildren<Animator>();
        playerSpeedController = GetComponent<PlayerSpeedController>();
        currentShapeController = GetComponentInChildren<ShapeController>();

        // The shared variable is reset to CUBE while currentShape keeps its serialized value, so
        // the two agree at start only when the inspector value is CUBE.
        currentShapeVariable.Value = Shape.CUBE;
        
        // Must run after the lookups above, because the listener uses both the shape controller
        // and the speed controller.
        AddCurrentShapeShiftedListener();
        RemoveLockedShapes();
    }

    private void AddCurrentShapeShiftedListener()
    {
        // The shifter is taken from the shape controller's own object. On each shift the callback
        // first replaces the cached animator and then reapplies the speed parameters to that new
        // animator.
        ShapeShifterController shapeShifterController =
            currentShapeController.gameObject.GetComponent<ShapeShifterController>();
        shapeShifterController.AddListenerShifted(() =>
        {
            currentAnimator = shapeShifterController.Animator;
            playerSpeedController.UpdateSpeed();
        });
    }

    private void RemoveLockedShapes()
    {
        // Builds a new list instead of removing entries from the list being iterated. Metamorph
        // later draws only from what remains.
        List<ShapeDefinition> newDefinitions = new List<ShapeDefinition>();
        foreach (var definition in playerPrefabs)
        {
            if (!unlockedSkins.IsLocked(definition.shape))
            {
                newDefinitions.Add(definition);
            }
        }

        playerPrefabs = newDefinitions;
    }

    public void AddMetamorphedListener(UnityAction callback)
    {
        // The event is created on the first subscription, and InvokeMetamorphed does nothing while
        // no one has subscribed.
        if (metamorphed == null)
        {
            metamorphed = new UnityEvent();
        }

        metamorphed.AddListener(callback);
    }

    private void InvokeMetamorphed()
    {
        if (metamorphed != null)
        {
            metamorphed.Invoke();
        }
    }

    public void Metamorph()
    {
        // After this call the old controller's isBeingDestroyed flag blocks any further ultimates
        // from it.
        currentShapeController.Destroy();

        //Find random player prefab form
        int currentShapeIndex = playerPrefabs.FindIndex(shapeDefinition => shapeDefinition.shape == currentShape);
        // The current shape is removed so that the draw always changes shape. Example: with CUBE,
        // SPHERE and STAR unlocked and currentShape SPHERE, index 1 is removed and the draw picks
        // CUBE or STAR. If currentShape is absent, FindIndex returns -1 and RemoveAt throws.
        List<ShapeDefinition> possibleDefinitions = new List<ShapeDefinition>(playerPrefabs);
        possibleDefinitions.RemoveAt(currentShapeIndex);

        // With int arguments Random.Range excludes the upper bound, so every index of the
        // shortened list can be drawn.
        ShapeDefinition definition = possibleDefinitions[UnityEngine.Random.Range(0, possibleDefinitions.Count)];

        GameObject newPlayerPrefab = Instantiate(definition.prefab);
        //We remove the (Clon) that it adds at the end of the name
        newPlayerPrefab.name = definition.prefab.name;
        
        //Set as child
        newPlayerPrefab.transform.SetParent(transform);
        // Zeroing the local position after parenting puts the new shape on the player's origin.
        newPlayerPrefab.transform.localPosition = Vector3.zero;

        //Update player variables
        currentShape = definition.shape;
        currentShapeVariable.Value = definition.shape;
        
        // The shifted listener is re-attached for the new controller, because the previous one
        // belonged to the destroyed shape.
        currentShapeController = newPlayerPrefab.GetComponent<ShapeController>();

        AddCurrentShapeShiftedListener();

        //Dispatch signals
        Unibus.Dispatch(Identifier + Event.METAMORPH, currentShape);
        // Local subscribers, such as PlayerSpeedController, run after the Unibus METAMORPH message
        // carrying the new shape has been sent.
        InvokeMetamorphed();

        //Raise SO event
        metamorphedEvent.Raise();
    }

    public void Fail()
    {
        // In debug mode the player cannot fail: no animation, message or event happens.
        if (DEBUG_MODE)
        {
            return;
        }
        
        currentAnimator.SetBool("fail", true);

        Unibus.DispatchTag(Identifier + Event.FAIL);
        
        playerFailEvent.Raise();
        
        // A Timer component added to this object sends the FAIL tag a second time 0.5 seconds
        // later.
        Timer timer = gameObject.AddComponent<Timer>();
        timer.Init(() => 
        {
            Unibus.DispatchTag(Identifier + Event.FAIL);
        }, 0.5f);
    }
}
