/*
 * Drives the dragon, helicopter, car and police scripts against a player that Player builds with a
 * controller, rigidbody and character controller. Camera registers the main camera on an
 * AIContoller as the player camera. AssertOnFoot checks the four switches that boarding flips
 * together: the controller, the collider, the rigidbody's kinematic flag and the player camera.
 * Stick input is set through CnInputManager axes, which World.New puts back to 0, and time is
 * advanced with World.Run. The police tests steer the static wanted level, which World.New also
 * resets to 0.
 */
using CnControls;
using Invector.CharacterController;
using UnityEngine;
using Xunit;

// Jobs 23-29: flying, cars and the police.
public class VehicleTests
{
    /// <summary>
    /// The collider that AssertOnFoot checks is the CharacterController, which Unity treats as a
    /// Collider.
    /// </summary>
    static GameObject Player(Vector3 at)
    {
        GameObject player = World.Obj("vThirdPersonShooter Instance", tag: "Player");
        player.transform.position = at;
        player.AddComponent<vThirdPersonController>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterController>();
        return player;
    }

    /// <summary>
    /// AssertOnFoot reaches the camera registered here through the static AIContoller.manager. The
    /// helicopter camera starts inactive, so boarding can be seen turning it on.
    /// </summary>
    static GameObject Camera(out GameObject heliCam)
    {
        GameObject camera = World.Obj("Main Camera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        new GameObject("AI").AddComponent<AIContoller>().playerCamera = camera;
        heliCam = World.Obj("Heli Camera", active: false);
        heliCam.AddComponent<FollowTargetCamera>();
        return camera;
    }

    /// <summary>
    /// Passing true expects the controller, collider and camera on and the rigidbody not kinematic.
    /// Passing false expects every one of them flipped.
    /// </summary>
    static void AssertOnFoot(GameObject player, bool onFoot)
    {
        Assert.Equal(onFoot, player.GetComponent<vThirdPersonController>().enabled);
        Assert.Equal(onFoot, player.GetComponent<Collider>().enabled);
        Assert.Equal(!onFoot, player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(onFoot, AIContoller.manager.playerCamera.GetComponent<Camera>().enabled);
    }

    [Fact]
    public void DragonBoardsFliesWithTheStickAndLetsThePlayerOff()
    {
        World.New();
        Camera(out GameObject heliCam);
        GameObject player = Player(new Vector3(1, 0, 0)), dragon = World.Obj("RedDragon"), button = World.Obj("Drive", active: false);
        dragon.AddComponent<Rigidbody>();
        Animator animator = dragon.AddComponent<Animator>();
        DragonDetectPlayer seat = World.Add<DragonDetectPlayer>(World.Obj("Seat", dragon), d => { d.HeliCam = heliCam; d.DriveButton = button; });
        seat.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.True(button.activeSelf);
        // Boarding must parent the player to the seat and set the fly mode id to 2. It must also
        // switch on the helicopter camera with the dragon's root as its target.
        seat.OnClickDriveDragon();
        Assert.Same(seat.transform, player.transform.parent);
        Assert.Equal((2, true), (GameUI.flyID, heliCam.activeSelf));
        Assert.Same(dragon.transform, heliCam.GetComponent<FollowTargetCamera>().Target);
        AssertOnFoot(player, false);

        seat.onClickFly();
        Assert.Equal(true, animator.parameters["Take Off"]);
        // With both sticks at 1 for about 50 frames, the dragon must rise about 10 units and turn
        // until its forward points mostly along positive x.
        CnInputManager.SetAxis("Vertical", 1);
        CnInputManager.SetAxis("Horizontal", 1);
        World.Run(1);
        Assert.InRange(dragon.transform.position.y, 9.9f, 10.3f);
        Assert.True(dragon.transform.forward.x > 0.5f);
        // Placed at 44.9, a further second of climbing must leave it no higher than 45.2, so its
        // height is held near 45.
        dragon.transform.position = new Vector3(0, 44.9f, 0);
        World.Run(1);
        Assert.InRange(dragon.transform.position.y, 44.9f, 45.2f);
        CnInputManager.SetAxis("Vertical", 0);
        CnInputManager.SetAxis("Horizontal", 0);
        // Vertical_2 alone must move it along its own forward: the displacement projected on
        // forward must exceed 99% of the displacement's length.
        CnInputManager.SetAxis("Vertical_2", 1);
        Vector3 start = dragon.transform.position;
        World.Run(1);
        Vector3 moved = dragon.transform.position - start;
        Assert.True(Vector3.Dot(moved, dragon.transform.forward) > 0.99f * moved.magnitude);
        CnInputManager.SetAxis("Vertical_2", 0);
        // In plane mode, with all sticks at 0, one second must carry it 9.9 to 10.3 units.
        seat.onClickFlyPlane();
        Vector3 before = dragon.transform.position;
        World.Run(1);
        Assert.InRange(Vector3.Distance(before, dragon.transform.position), 9.9f, 10.3f);

        // A second click on the same button must take the player off: no parent, helicopter camera
        // off and the on-foot state back.
        seat.OnClickDriveDragon();
        Assert.Null(player.transform.parent);
        Assert.False(heliCam.activeSelf);
        AssertOnFoot(player, true);
    }

    [Fact]
    public void HelicopterSeatsThePlayerOnItsSitPoint()
    {
        World.New();
        Camera(out GameObject heliCam);
        GameObject player = Player(Vector3.zero), heli = World.Obj("Heli"), sitPoint = World.Obj("Sit Point", heli), button = World.Obj("Drive", active: false);
        heli.AddComponent<Rigidbody>();
        HelicopterDetectPlayer door = World.Add<HelicopterDetectPlayer>(World.Obj("Door", heli), d => { d.HeliCam = heliCam; d.DriveButton = button; });
        door.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // The helicopter seats the player on its Sit Point child rather than on the door, and uses
        // fly mode id 0.
        door.OnClickDriveHeli();
        Assert.Same(sitPoint.transform, player.transform.parent);
        Assert.Equal((0, true), (GameUI.flyID, heliCam.activeSelf));
        AssertOnFoot(player, false);
        door.OnClickDriveHeli();
        Assert.Null(player.transform.parent);
        AssertOnFoot(player, true);
        // Leaving the door trigger must hide the drive button again.
        door.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void PlayerFacingACarGetsTheLabelAndEPutsThemIn()
    {
        World.New();
        GameObject player = Player(Vector3.zero), car = World.Obj("Car");
        player.AddComponent<RCCEnterExitPlayer>();
        RCCCarControllerV2 controller = car.AddComponent<RCCCarControllerV2>();
        World.Obj("Body", car).AddComponent<Collider>();
        car.transform.position = new Vector3(0, 0, 5);
        Host.Frame();
        // At 5 units nothing is drawn. At 2 units the prompt appears, so its reach lies between
        // those distances.
        Assert.Empty(GUI.drawn);
        car.transform.position = new Vector3(0, 0, 2);
        Host.Frame();
        Assert.Equal("Press ''E'' key to Get In", Assert.Single(GUI.drawn));
        // Pressing E must hand control to the car and deactivate the player object.
        Input.Press(KeyCode.E);
        Host.Frame();
        Assert.True(controller.canControl);
        Assert.False(player.activeSelf);
    }

    // The chase script sits on a trigger child ahead of the car's root.
    static GameObject PoliceCar(out GameObject gun, out GameObject trigger)
    {
        GameObject car = World.Obj("Police Car");
        car.AddComponent<AIVehicle>();
        car.AddComponent<VehicleControl>();
        car.AddComponent<CarComponents>();
        trigger = World.Obj("Trigger", car);
        trigger.transform.localPosition = new Vector3(0, 0, 1);
        // The gun is made after seven parts, so it is the trigger's eighth child. Its focus script
        // starts disabled, and being turned on later marks close-range shooting.
        for (int i = 0; i < 7; i++)
            World.Obj("Part " + i, trigger);
        gun = World.Obj("Gun", trigger);
        gun.AddComponent<PoliceCarGunFocus>().enabled = false;
        trigger.AddComponent<PoliceCarAI>();
        return car;
    }

    /// <summary>
    /// A car counts as driving on its own only while all three of these components are enabled.
    /// </summary>
    static bool Driving(GameObject car) => car.GetComponent<AIVehicle>().enabled && car.GetComponent<VehicleControl>().enabled && car.GetComponent<CarComponents>().enabled;

    [Fact]
    public void PoliceCarChasesAWantedPlayerAndShootsUpClose()
    {
        World.New();
        PlayerWantedLevelHandler.wantedlevel = 2;
        GameObject player = Player(new Vector3(0, 0, 10)), car = PoliceCar(out GameObject gun, out GameObject trigger);
        Host.Frame();
        trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // A wanted player entering the trigger must stop the car's own driving. In one frame the
        // root then moves forward by 0.005 to 0.02 along z, facing the player at z 10.
        Host.Frame();
        Assert.False(Driving(car));
        Assert.InRange(car.transform.position.z, 0.005f, 0.02f);
        Assert.InRange(car.transform.forward.z, 0.99f, 1.01f);
        Assert.False(gun.GetComponent<PoliceCarGunFocus>().enabled);
        // At 1.5 units the gun focus must switch on.
        player.transform.position = new Vector3(0, 0, 1.5f);
        Host.Frame();
        Assert.True(gun.GetComponent<PoliceCarGunFocus>().enabled);
        // Once the player's health is 0, the car must go back to its own driving.
        player.GetComponent<vThirdPersonController>().currentHealth = 0;
        Host.Frame();
        Assert.True(Driving(car));
    }

    [Fact]
    public void PoliceCarThatNoticedThePlayerChasesOnceWantedAndEmptiesThePolicePoint()
    {
        World.New();
        GameObject point = World.Obj("PolicePoint"), officer = World.Obj("Officer", point);
        GameObject player = Player(new Vector3(0, 0, 10)), car = PoliceCar(out _, out GameObject trigger);
        Host.Frame();
        trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // At wanted level 0, noticing the player leaves the car driving and the officer in place.
        Host.Frame();
        Assert.True(Driving(car) && officer);
        // At level 1 the officer under PolicePoint must be destroyed within a frame, and one frame
        // later the car must take up the chase.
        PlayerWantedLevelHandler.wantedlevel = 1;
        Host.Frame();
        Assert.False(officer);
        Host.Frame();
        Assert.False(Driving(car));
    }

    [Fact]
    public void ChaseMarkerFollowsTheTarget()
    {
        World.New();
        GameObject marker = World.Obj("Marker");
        marker.AddComponent<PoliceCarChaseMapIndicator>();
        // The marker starts before any Target exists. Within two frames of a Target appearing, the
        // marker's z must match the target's 7.
        Host.Frame();
        GameObject target = World.Obj("Target");
        target.transform.position = new Vector3(5, 0, 7);
        Host.Frame();
        Host.Frame();
        Assert.Equal(7, marker.transform.position.z);
    }

    [Fact]
    public void OfficerIsRemovedWhenThePlayerIsNotWanted()
    {
        World.New();
        // currentHumans starts at 3, so removing an officer must bring it down to 2.
        new GameObject("AI").AddComponent<AIContoller>().currentHumans = 3;
        PlayerWantedLevelHandler.wantedlevel = 1;
        GameObject officer = World.Obj("Officer");
        officer.AddComponent<PoliceHandler>();
        // At wanted level 1 the officer must stay.
        Host.Frame();
        Assert.True(officer);
        // At level 0 a newly spawned officer must be destroyed within a frame.
        PlayerWantedLevelHandler.wantedlevel = 0;
        officer = World.Obj("Officer");
        officer.AddComponent<PoliceHandler>();
        Host.Frame();
        Assert.False(officer);
        Assert.Equal(2, AIContoller.manager.currentHumans);
    }

    [Fact]
    public void PoliceHelicopterComesOnAboveWantedFour()
    {
        World.New();
        GameObject heli = World.Obj("Police Heli");
        World.Obj("Body", heli);
        GameObject lights = World.Obj("Lights", heli, active: false);
        heli.AddComponent<PoliceHeliAI>().enabled = false;
        heli.AddComponent<TakeDamageFromPlayer>().enabled = false;
        heli.AddComponent<AudioSource>().enabled = false;
        heli.AddComponent<PoliceHeliActivator>();
        // At level 4 the lights and AI stay off. At level 5 the lights, AI, damage and audio must
        // all come on.
        PlayerWantedLevelHandler.wantedlevel = 4;
        Host.Frame();
        Assert.False(lights.activeSelf || heli.GetComponent<PoliceHeliAI>().enabled);
        PlayerWantedLevelHandler.wantedlevel = 5;
        Host.Frame();
        Assert.True(lights.activeSelf && heli.GetComponent<PoliceHeliAI>().enabled && heli.GetComponent<TakeDamageFromPlayer>().enabled && heli.GetComponent<AudioSource>().enabled);
    }
}
