/*
 * Drives small scene components through the engine's simulated input and time, then checks
 * transforms, velocities, animator parameters and UI text. Each test builds only the objects its
 * component needs, feeds it axes, keys, scroll or clicks, advances the engine by frames or
 * seconds, and reads the result. The nested recorder turns physics enter messages into strings, so
 * the order of collider switches can be checked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Camera rigs, the character demo controller, samples and small helpers, each on the few objects a scene gives it.
public class SampleTests : EngineTest
{
    // Records the trigger and collision messages its object gets.
    class Hits : MonoBehaviour
    {
        /// <summary>
        /// Entries are appended in arrival order, so later asserts can index into the list.
        /// </summary>
        public List<string> got = new List<string>();
        void OnTriggerEnter(Collider c) => got.Add("trigger");
        void OnCollisionEnter(Collision c) => got.Add("collision");
    }

    [Fact]
    public void CamControllerMovesOnTheAxesAndTurnsWithQAndE()
    {
        CamController cam = new GameObject("Cam").AddComponent<CamController>();
        cam.transform.position = new Vector3(0, 5, 0);
        cam.speed = 2; cam.rotSpeed = 90;
        Engine.SetAxis("Vertical", 1);
        Engine.SetAxis("Horizontal", 1);
        // At speed 2 for one second with both axes at 1, the rig ends at x 2, z −2, while its
        // height stays at 5.
        Engine.Run(1);
        Assert.Equal(2, cam.transform.position.x, 1);
        Assert.Equal(-2, cam.transform.position.z, 1);
        Assert.Equal(5, cam.transform.position.y);   // it keeps its height

        Engine.SetAxis("Vertical", 0);
        Engine.SetAxis("Horizontal", 0);
        Engine.Hold(KeyCode.Q, true);
        // Q alone for 0.5 s at 90 degrees per second gives 0.5 × 90 = 45.
        Engine.Run(0.5f);
        Assert.Equal(45, cam.transform.eulerAngles.y, 0);
        // Q is still held, so both turn keys are down and the yaw stays at 45.
        Engine.Hold(KeyCode.E, true);   // both held: no turn
        Engine.Run(0.5f);
        Assert.Equal(45, cam.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void CamHolderEasesToItsTargetAndTheWheelZooms()
    {
        CamHolder holder = new GameObject("Holder").AddComponent<CamHolder>();
        holder.cam = new GameObject("Cam").AddComponent<Camera>();
        // The downward scroll stays set through the later run, so once a target exists the same
        // scroll widens the view.
        Engine.SetScroll(new Vector2(0, -1));
        Engine.Run(1);   // no target: neither follows nor zooms
        // 60 is the camera's default field of view, left as it was because there was no target.
        Assert.Equal(60, holder.cam.fieldOfView);

        holder.cam_target = new GameObject("Target").transform;
        holder.cam_target.position = new Vector3(10, 0, 0);
        Engine.Run(1);   // 50 fixed steps closing 1% of the gap each
        Assert.InRange(holder.transform.position.x, 3.85f, 4f);   // 10 * (1 - 0.99^50) = 3.95
        // One second of downward scroll widens the view by about 3 degrees, and the upward second
        // then brings it back near 60.
        Assert.InRange(holder.cam.fieldOfView, 62.9f, 63.1f);
        Engine.SetScroll(new Vector2(0, 1));
        Engine.Run(1);
        Assert.InRange(holder.cam.fieldOfView, 59.9f, 60.1f);
    }

    /// <summary>
    /// Builds a unit box with a body at height 1 on the given layer; a kinematic one must be
    /// ignored by the push.
    /// </summary>
    static Rigidbody Crate(string name, float x, int layer, bool kinematic = false)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.position = new Vector3(x, 1, 0);
        g.AddComponent<BoxCollider>();
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        return rb;
    }

    [Fact]
    public void BasicRigidBodyPushShovesLooseBodiesOfItsLayersSideways()
    {
        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, 1, 0);
        CharacterController cc = player.AddComponent<CharacterController>();
        BasicRigidBodyPush push = player.AddComponent<BasicRigidBodyPush>();
        // The mask has only bit 8 set, so only layer 8 bodies qualify; the wall is on layer 0, and
        // the pinned crate is on layer 8 but kinematic.
        push.pushLayers = 1 << 8;
        Rigidbody crate = Crate("Crate", 1.2f, 8), wall = Crate("Other", 1.2f, 0), pinned = Crate("Pinned", 1.2f, 8, true);
        // One physics step registers the new colliders before any move.
        Engine.Step();

        cc.Move(new Vector3(0.5f, 0, 0));   // canPush off
        Assert.Equal(Vector3.zero, crate.velocity);

        push.canPush = true;
        cc.Move(new Vector3(0.1f, 0, 0));
        Engine.Step(2);   // the impulse lands at the next physics step
        // Only the loose crate on layer 8 gets the 1.1 sideways speed.
        Assert.Equal(1.1f, crate.velocity.x, 3);
        Assert.Equal(Vector3.zero, wall.velocity);
        Assert.Equal(Vector3.zero, pinned.velocity);

        cc.Move(new Vector3(0, -1, 0));      // straight down: not pushed
        Assert.Equal(1.1f, crate.velocity.x, 3);
    }

    [Fact]
    public void THC6WalksTurnsSwitchesStanceAndPlaysActions()
    {
        var ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // A box 1000 wide centred at y −0.5 has its top at 0, so a grounded hero stays at height
        // 1.
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
        var hero = new GameObject("Hero");
        hero.transform.position = new Vector3(0, 1, 0);
        hero.AddComponent<CharacterController>();
        Animator anim = hero.AddComponent<Animator>();
        hero.AddComponent<THC6_ctrl>();
        Engine.Step();

        Engine.Hold(KeyCode.UpArrow, true);
        Engine.Run(1);                         // idle stance walks at speed 6
        Assert.Equal(6, hero.transform.position.z, 0);
        Assert.Equal(1, hero.transform.position.y, 3);
        Assert.Equal(1, anim.GetInteger("moving"));

        // Up is still held: the second second at 6 × 3 = 18 adds to the first 6, giving z 24.
        Engine.Press(KeyCode.Alpha2);          // battle stance runs at 6 x 3
        Engine.Run(1);
        Assert.Equal(1, anim.GetInteger("battle"));
        Assert.Equal(24, hero.transform.position.z, 0);

        Engine.Hold(KeyCode.UpArrow, false);
        Engine.SetAxis("Horizontal", 1);
        // Half a second of full horizontal input turns the hero 30 degrees, which is 60 per
        // second.
        Engine.Run(0.5f);
        Assert.Equal(30, hero.transform.eulerAngles.y, 0);
        Engine.SetAxis("Horizontal", 0);

        // Each stance or action key is pressed for one frame and read after one step; the moving
        // value is 3 after the right mouse button and 15 after K.
        Engine.Press(KeyCode.Alpha1);
        Engine.Step();
        Assert.Equal(0, anim.GetInteger("battle"));
        Engine.Press(KeyCode.Mouse1);
        Engine.Step();
        Assert.Equal(3, anim.GetInteger("moving"));
        Engine.Press(KeyCode.K);               // an attack enters battle stance
        Engine.Step();
        Assert.Equal(15, anim.GetInteger("moving"));
        Assert.Equal(1, anim.GetInteger("battle"));
    }

    [Fact]
    public void DropdownSampleWritesBothValuesOrAsksForAPick()
    {
        var canvas = new GameObject("Canvas");
        DropdownSample sample = canvas.AddComponent<DropdownSample>();
        TextMeshProUGUI text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = new GameObject("DropdownPlaceholder").AddComponent<TMP_Dropdown>();
        // A value of −1 is what the sample takes as no pick, so the first click gives the error
        // text.
        withPlaceholder.value = -1;   // nothing picked yet
        Wire(sample, "text", text);
        Wire(sample, "dropdownWithoutPlaceholder", plain);
        Wire(sample, "dropdownWithPlaceholder", withPlaceholder);
        Button button = new GameObject("Button").AddComponent<Button>();
        button.onClick.AddListener(sample.OnButtonClick);
        Engine.Step();

        Engine.Click(button);
        Assert.Equal("Error: Please make a selection", text.text);
        plain.value = 2;
        withPlaceholder.value = 0;
        Engine.Click(button);
        // The two selected indexes, 2 and 0, are written with a dash between them.
        Assert.Equal("Selected values:\n2 - 0", text.text);
    }

    [Fact]
    public void TestSwitchesItsColliderAndTurnsTheHitBoxIntoATrigger()
    {
        var body = new GameObject("Body");
        var box = body.AddComponent<BoxCollider>();
        test t = body.AddComponent<test>();
        // The same box is both the switched collider and the hit box, so every toggle below acts
        // on one collider.
        t.col = box;
        t.hitBox = box;
        var target = new GameObject("Target");
        target.AddComponent<BoxCollider>();
        target.AddComponent<Rigidbody>();
        Hits hits = target.AddComponent<Hits>();

        // Off first: the overlapping target gets no message while the collider is off.
        t.boxoff();
        Engine.Run(0.1f);
        Assert.Empty(hits.got);
        t.boxOn();
        Engine.Run(0.1f);
        Assert.Equal(new[] { "collision" }, hits.got);
        // Switching off and on again makes a new contact, so another enter message can arrive;
        // with the hit box on, it comes as a trigger.
        t.boxoff();
        Engine.Run(0.1f);
        t.boxOn();
        t.EnableHitBox();
        Engine.Run(0.1f);
        Assert.Equal("trigger", hits.got[1]);
        t.DisableHitBox();
        Assert.False(box.isTrigger);
    }
}
