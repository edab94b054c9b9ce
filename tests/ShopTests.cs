/*
 * Builds a shop panel by hand: a hidden container holding a visual marker, a select-or-buy button
 * and, for the first two shapes in GameScene.Shapes, a pick button plus a skin picker with a
 * two-item carousel and two skins. Open waits out the panel's 0.5 s opening delay. Pick checks
 * that picking a shape moves the marker to that shape's button and shows only its picker. A log
 * string records unlockedASkin as "u" and selectedASkin as "s", so tests see which events fired
 * and in what order.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ContinueTests;

public class ShopTests : SceneTest
{
    GameScene s = new GameScene();
    GameObject box;
    Component visual;
    ShopPanelController panel;
    ShopSelectOrBuyButtonController button;
    ShopShapeToPickController[] picks = new ShopShapeToPickController[2];
    ShopSkinPickerController[] pickers = new ShopSkinPickerController[2];
    string log = "";

    /// <summary>
    /// Creates a child of p holding the extra components followed by T; passing false to SetParent
    /// leaves the new object at its parent's local origin.
    /// </summary>
    static T C<T>(Component p, params System.Type[] t) where T : Component
    {
        var g = new GameObject("C", t.Append(typeof(T)).ToArray());
        g.transform.SetParent(p.transform, false);
        return g.GetComponent<T>();
    }

    void Open()
    {
        Host.Load(() =>
        {
            s.Build();
            panel = new GameObject("Shop", typeof(ShopPanelController)).GetComponent<ShopPanelController>();
            box = C<ShopShapePickerController>(panel).gameObject;
            box.SetActive(false);
            Set(panel, ("container", box), ("delayBeforeOpening", 0.5f));
            visual = C<ShopVisualPickerController>(box.transform, typeof(RectTransform));
            var ps = C<ShopSkinPickersController>(box.transform);
            button = C<ShopSelectOrBuyButtonController>(ps, typeof(Image));
            C<TextMeshProUGUI>(button);
            Set(button, ("unlockedASkin", s.unlockedASkin), ("selectedASkin", s.selectedASkin), ("unlockedSkins", s.unlockedSkins),
                ("shapesModelList", s.models), ("nbCoins", s.nbCoins));
            var defs = new List<ShapeDefinition>();
            for (int i = 0; i < 2; i++)
            {
                var shape = GameScene.Shapes[i];
                picks[i] = C<ShopShapeToPickController>(box.transform, typeof(RectTransform), typeof(Animator));
                // The pick buttons sit 100 units apart on x, so the marker's final position shows
                // which one was picked.
                picks[i].transform.position = new Vector3(100 * i, 5, 0);
                Set(picks[i], ("type", shape));
                var p = pickers[i] = C<ShopSkinPickerController>(ps, typeof(CarouselView));
                p.gameObject.SetActive(false);
                // nbItems of 2 matches the two skin controllers given to each picker.
                Set(p.GetComponent<CarouselView>(), ("nbItems", 2));
                Set(p, ("type", shape), ("unlockedSkins", s.unlockedSkins), ("skinControllers", new List<ShopSkinController> { Skin(p), Skin(p) }));
                defs.Add(new ShapeDefinition { shape = shape, prefab = p.gameObject });
            }
            Set(ps, ("skinPickers", defs));
            On(box, s.unlockedASkin, () => log += "u");
            On(box, s.selectedASkin, () => log += "s");
        });
        Host.Frame();
        panel.Open();
        // The container is still hidden at 0.45 s and shown by 0.55 s, bracketing the 0.5 s delay.
        Host.Run(0.45f);
        Assert.False(box.activeSelf);
        Host.Run(0.1f);
        Assert.True(box.activeSelf);
    }

    static ShopSkinController Skin(Component p) => C<ShopSkinController>(p, typeof(Image), typeof(Animator));

    string Text => button.GetComponentInChildren<TMP_Text>().text;
    CarouselView Carousel(int i) => pickers[i].GetComponent<CarouselView>();
    bool Locked(int skin) => pickers[0].GetComponentsInChildren<Animator>()[skin].GetBool("isLocked");
    bool Picked(int i) => picks[i].GetComponent<Animator>().GetBool("pick");

    void Pick(int i)
    {
        picks[i].Pick();
        Host.Run(0.2f);
        Assert.Equal(new Vector3(100 * i, 5, 0), visual.transform.position);
        Assert.Equal((true, false, true, false), (pickers[i].gameObject.activeSelf, pickers[1 - i].gameObject.activeSelf, Picked(i), Picked(1 - i)));
    }

    [Fact]
    public void PickedShapeShowsItsSkinsAndCarouselSetsTheButton()
    {
        Open();
        Pick(0);
        // With skin 0 unlocked and selected, skin 1 shows as locked and the button reads SELECTED.
        Assert.Equal((false, true, "SELECTED"), (Locked(0), Locked(1), Text));
        Carousel(0).Next();
        // Two Next calls on two items stop at index 1 instead of wrapping back to 0, so the button
        // offers the locked skin for 100 coins.
        Carousel(0).Next();
        Assert.Equal("BUY : 100", Text);
        Carousel(0).Previous();
        Assert.Equal("SELECTED", Text);
        Pick(1);
        panel.Exit();
        Assert.False(box.activeSelf);
        panel.Open();
        Host.Run(0.5f);
        picks[0].Pick();
        // After reopening and picking again, the marker holds only one MoveUIByLerp, so earlier
        // moves leave none behind.
        Assert.Single(visual.GetComponentsInChildren<MoveUIByLerp>());
    }

    [Fact]
    public void BuyWhenCoinsCoverThePriceElseSelect()
    {
        Open();
        var u = s.unlockedSkins;
        s.nbCoins.Value = 150;
        Pick(0);
        Carousel(0).Next();
        button.DoAction();
        // 150 coins cover the price of 100, so buying leaves 50, unlocks and selects skin 1, and
        // raises only unlockedASkin.
        Assert.Equal((50, false, 1, "SELECTED", "u"), (s.nbCoins.Value, u.IsLocked(Shape.CUBE, 1), u.GetSelectedIndex(Shape.CUBE), Text, log));
        Carousel(0).Previous();
        // Skin 0 is owned but no longer selected, so the button offers SELECT, and pressing it
        // raises selectedASkin.
        Assert.Equal("SELECT", Text);
        button.DoAction();
        Assert.Equal((0, "SELECTED", "us"), (u.GetSelectedIndex(Shape.CUBE), Text, log));
        Pick(1);
        Carousel(1).Next();
        // With only 50 coins, the sphere skin priced at 100 stays locked and unselected, and no
        // event fires.
        button.DoAction();
        Assert.Equal((50, true, 0, "BUY : 100", "us"), (s.nbCoins.Value, u.IsLocked(Shape.SPHERE, 1), u.GetSelectedIndex(Shape.SPHERE), Text, log));
    }
}
