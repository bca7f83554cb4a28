/*
 * Checks gameplay levels by driving them through Run with text commands: clicks on handler
 * methods, trigger enters and exits between named objects, waits in seconds, sets on component
 * fields, and look, which prints the scene. Objects are then checked by name with Shown, Of and
 * Obj. Most tests begin at a level through StartLevel. Timed effects are pinned by waiting just
 * short of a delay and then just past it, such as 5.9 and then 0.2 seconds for a 6-second dialog.
 * Rewards are read back from Coins and saved preferences: a completed level raises the first-run
 * 500 coins to 700 and unlockLevel to 3.
 */
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : Play
{
    [Fact]
    public void A_level_starts_with_its_settings_and_its_first_parking_spot_at_its_position()
    {
        // Before any click, look prints the main menu with its first-run total of 500 coins.
        Assert.Contains("totalCoinsEarned_text \"500\"", Run("look"));
        // The wait lets the scene that PlayLevel requested load before look prints it.
        string printed = Run("click Menus_Script_Handler playButton", "click Menus_Script_Handler PlayLevel 1", "wait 1", "look");
        Assert.Equal(1, Gameplay_Script_Handler.gsh.selectedLevel_Prefs);
        Assert.Contains("Parking1(Clone) at (10.0, 0.0, 50.0)", printed);
        Assert.Contains("playerbus", printed);
    }

    [Fact]
    public void Flying_through_the_ring_completes_the_level_once()
    {
        StartLevel(2);
        // Teleports the plane to the ring first, so the camera placement checked below is measured
        // from this position.
        Run("set Plane Transform position 100,20,480", "enter Plane Goal_Ring");
        Assert.False(Shown("planeControls"));
        Assert.False(Of<MeshRenderer>("Goal_Ring").enabled);
        var camera = Obj("Goal_Ring_Camera");
        Assert.True(camera.activeInHierarchy);
        Assert.Same(Obj("Plane").transform, camera.GetComponent<SimpleCameraLookAt>().target);
        // The goal camera is placed away from the plane, with x between 130 and 169 for a plane at
        // x = 100.
        Assert.InRange(camera.transform.position.x, 130, 169);
        Run("wait 2.9");
        // 2.9 seconds after the ring, the dialog is not yet shown; it appears by 3.1 seconds after
        // the last goal.
        Assert.False(Shown("levelComplete_Dialoug"));
        Run("wait 0.2", "enter Plane Landing_Goal", "wait 3.1");
        Assert.True(Shown("levelComplete_Dialoug"));
        Assert.Equal(700, Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("unlockLevel"));
        // The landing goal entered after the ring leaves its child mesh on, and the coins rise
        // only once, from 500 to 700, so a goal after completion is not handled again.
        Assert.True(Of<MeshRenderer>("Landing_Goal_Mesh").enabled);
    }

    [Fact]
    public void A_goal_without_ring_in_its_name_hides_the_mesh_of_its_child()
    {
        StartLevel(2);
        Run("enter Plane Landing_Goal");
        Assert.False(Of<MeshRenderer>("Landing_Goal_Mesh").enabled);
        Assert.True(Of<MeshRenderer>("Landing_Goal").enabled);
        Assert.True(Shown("Landing_Goal_Camera"));
    }

    [Fact]
    public void A_landing_completes_only_below_the_speed_limit()
    {
        StartLevel(2);
        // Velocity (4,0,0) has a speed of 4, and six seconds pass without completion. Velocity
        // (3,0,2) has a speed of about 3.61, so the limit lies between these two.
        Run("set Plane LevelComplete_EventHandler landingLevel true", "set Plane Rigidbody velocity 4,0,0", "enter Plane Landing_Goal", "wait 6");
        Assert.True(Of<MeshRenderer>("Landing_Goal").enabled);
        Assert.False(Shown("levelComplete_Dialoug"));
        Run("set Plane Rigidbody velocity 3,0,2", "wait 4.9");
        // At the slower speed, the goal mesh is off after 4.9 seconds, but the dialog appears only
        // between 4.9 and 5.1 seconds.
        Assert.False(Of<MeshRenderer>("Landing_Goal").enabled);
        Assert.False(Shown("levelComplete_Dialoug"));
        Run("wait 0.2");
        Assert.True(Shown("levelComplete_Dialoug"));
    }

    [Fact]
    public void A_crash_shows_the_level_fail_dialog_after_6_seconds()
    {
        StartLevel(2);
        // Activating the damaged plane stands for a crash, and the fail dialog is expected between
        // 5.9 and 6.1 seconds later.
        Run("activate DamagedPlane", "wait 5.9");
        Assert.False(Shown("levelFail_Dialoug"));
        Run("wait 0.2");
        Assert.True(Shown("levelFail_Dialoug"));
        Assert.False(Shown("planeControls"));
    }

    [Fact]
    public void Home_from_a_dialog_brings_the_menu_back_at_level_selection()
    {
        StartLevel(2);
        Run("activate DamagedPlane", "wait 6.1", "click Gameplay_Script_Handler homeButton");
        // The flag is saved before the menu scene loads, and the menu clears it once it has used
        // it to open level selection.
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
        Run("wait 0.1");
        Assert.False(Shown("Gameplay"));
        Assert.True(Shown("level_selection"));
        Assert.Equal("", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.Equal(1, PlayerPrefs.GetInt("ChartBoastPart"));
        // The time scale is back at 1 in the menu after leaving from a dialog.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Simple_parking_fills_with_both_ends_inside_and_completes_the_level_once()
    {
        StartLevel(2);
        // With only the bus and the front end inside, the fill stays at 0 however long it waits.
        Run("enter playerbus ParkingSpot_1", "enter Fronttrigger ParkingSpot_1", "wait 10");
        Assert.Equal(0, Of<Image>("parkingfillerImage").fillAmount);
        Run("enter BackTrigger ParkingSpot_1", "wait 10");
        // With both ends inside, 10 seconds give about half, so a full fill takes about 20
        // seconds.
        Assert.InRange(Of<Image>("parkingfillerImage").fillAmount, 0.49f, 0.51f);
        Run("exit playerbus ParkingSpot_1");
        // The bus leaving resets the fill to 0 rather than pausing it.
        Assert.Equal(0, Of<Image>("parkingfillerImage").fillAmount);
        // The end triggers are not exited, so re-entering with the bus alone fills again, and 20.1
        // seconds complete the level.
        Run("enter playerbus ParkingSpot_1", "wait 20.1");
        Assert.True(Shown("levelComplete_Dialoug"));
        Assert.Equal(700, Coins);
    }

    [Theory]
    [InlineData(7)]
    [InlineData(8)]
    public void A_pick_or_drop_level_completes_once_the_passengers_have_walked(int level)
    {
        StartLevel(level);
        // Park(1) brings the bus into the first spot. The bus then stops as a kinematic body with
        // its door open, and the passengers start walking.
        Park(1);
        Assert.True(Shown("BusCamera"));
        Assert.True(Of<Animator>("playerbus").GetBool("IsOpenDoor"));
        Assert.True(Of<Rigidbody>("playerbus").isKinematic);
        Assert.False(Shown("vehicleControls") || Shown("planeControls"));
        Assert.True(Of<Animator>("Passenger_1").GetBool("isWalking"));
        Run("wait 3");
        // After 3 seconds, the walking passenger has reached (0,0,50) exactly.
        Assert.Equal(0, (Obj("Passenger_1").transform.position - new Vector3(0, 0, 50)).sqrMagnitude);
        Assert.False(Shown("levelComplete_Dialoug"));
        Run("wait 3.5");
        Assert.False(Of<Animator>("playerbus").GetBool("IsOpenDoor"));
        Assert.True(Shown("SeatedPassengers"));
        Assert.Equal(0, Obj("Passengers").transform.childCount);
        Assert.False(Shown("BusCamera"));
        // About 6.5 seconds after parking, the door closes, the walking passengers are gone from
        // Passengers, the seated ones are shown, and the level completes.
        Assert.True(Shown("levelComplete_Dialoug"));
    }

    [Fact]
    public void A_pick_and_drop_level_gives_the_controls_back_and_completes_at_the_second_spot()
    {
        StartLevel(9);
        Park(1);
        // In level 9, the first stop does not complete the level. The controls return, and the
        // first spot is replaced by the second at (90,0,150).
        string printed = Run("wait 6.5", "look");
        Assert.False(Shown("levelComplete_Dialoug"));
        Assert.True(Shown("vehicleControls") && Shown("planeControls"));
        Assert.False(Of<Rigidbody>("playerbus").isKinematic);
        Assert.Contains("Parking2(Clone) at (90.0, 0.0, 150.0)", printed);
        Assert.DoesNotContain("Parking1(Clone)", printed);
        Park(2);
        Assert.True(Shown("levelComplete_Dialoug"));
    }

    [Fact]
    public void Reverse_parking_back_end_first_fills_and_shows_the_next_objective_for_a_moment()
    {
        StartLevel(2);
        Run("set playerbus ParkingHandler IsSimple false", "set playerbus ParkingHandler IsReverse true",
            "enter BackTrigger ParkingSpot_1", "enter Fronttrigger ParkingSpot_1", "enter playerbus ParkingSpot_1", "wait 20.1");
        var notification = Of<Text>("notificationText");
        Assert.Equal("Now take camper trailor to the Forest", notification.text);
        Assert.True(notification.enabled);
        Assert.False(Shown("parkingPanel") || Shown("levelComplete_Dialoug"));
        // The objective text is switched off again within 1.4 seconds.
        Run("wait 1.4");
        Assert.False(notification.enabled);
    }

    [Fact]
    public void Reverse_parking_front_end_first_is_wrong_parking()
    {
        StartLevel(2);
        Run("set playerbus ParkingHandler IsSimple false", "set playerbus ParkingHandler IsReverse true",
            "enter Fronttrigger ParkingSpot_1", "enter BackTrigger ParkingSpot_1", "enter playerbus ParkingSpot_1", "wait 1.2");
        var notification = Of<Text>("notificationText");
        Assert.Equal("Wrong Parking", notification.text);
        Assert.True(notification.enabled);
        Assert.Equal(0, Of<Image>("parkingfillerImage").fillAmount);
        Run("wait 0.2");
        Assert.False(notification.enabled);
    }

    [Fact]
    public void The_parking_spot_records_the_first_end_in_each_time_and_takes_its_minimap_item_when_it_goes()
    {
        StartLevel(7);
        Run("enter BackTrigger ParkingSpot_1", "enter Fronttrigger ParkingSpot_1");
        var spot = Of<ParkingTrigger>("ParkingSpot_1");
        // Only the end that entered first is flagged; the other end's entry does not set its own
        // flag.
        Assert.True(spot.BackTrigger);
        Assert.False(spot.FrontTrigger);
        // Both ends leave and re-enter in the other order, and the flags swap to match the new
        // first end.
        Run("exit Fronttrigger ParkingSpot_1", "exit BackTrigger ParkingSpot_1", "enter Fronttrigger ParkingSpot_1", "enter BackTrigger ParkingSpot_1");
        Assert.True(spot.FrontTrigger);
        Assert.False(spot.BackTrigger);
        Assert.Contains("Minimap: item of ParkingSpot_1 removed", Run("enter playerbus ParkingSpot_1", "wait 20.5"));
        // This comparison goes through the engine object's equality, so it checks that the spot
        // has been destroyed while the reference is still held.
        Assert.True(spot == null);
    }

    [Fact]
    public void The_trigger_for_the_plane_sets_the_npc_plane_moving_from_the_plane_or_the_bus()
    {
        foreach (var vehicle in new[] { "Plane", "playerbus" })
        {
            // A new launch for each vehicle lets the npc plane start from its start position both
            // times.
            Program.Start();
            StartLevel(2);
            var start = Obj("npcplane").transform.position;
            Run($"enter {vehicle} TriggerForPlane", "wait 1");
            Assert.True(Of<splineMove>("npcplane").enabled);
            Assert.NotEqual(start, Obj("npcplane").transform.position);
        }
    }

    [Fact]
    public void The_props_zone_shows_the_dummy_planes_while_the_player_is_inside()
    {
        StartLevel(2);
        Run("enter playerbus PropsZone");
        // Only the plane counts as the player here; the bus entering does not show the dummy
        // planes.
        Assert.False(Shown("DummyPlanes"));
        Run("enter Plane PropsZone");
        Assert.True(Shown("DummyPlanes"));
        Run("exit Plane PropsZone");
        Assert.False(Shown("DummyPlanes"));
    }

    [Fact]
    public void The_water_zone_switches_the_boat_physics_on_while_the_player_is_inside()
    {
        StartLevel(2);
        // While the plane is inside the zone, look prints the zone with its boat physics on; the
        // exit switches the Boat component off.
        Assert.Contains("WaterZone (boat physics on)", Run("enter Plane WaterZone", "look"));
        Run("exit Plane WaterZone");
        Assert.False(Of<Boat>("WaterZone").enabled);
    }

    [Fact]
    public void An_object_hides_its_mesh_while_it_is_off_screen()
    {
        StartLevel(2);
        // The mesh is hidden when the object reports going off screen and shown again when it
        // reports being visible.
        Assert.Contains("Building (mesh hidden)", Run("send Building OnBecameInvisible", "look"));
        Assert.DoesNotContain("Building (mesh hidden)", Run("send Building OnBecameVisible", "look"));
    }
}
