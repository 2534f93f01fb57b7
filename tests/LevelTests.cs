/*
 * Checks the level's gameplay through the scene that Level builds, sending the car the trigger and
 * collision calls that physics would make and advancing time between assertions. Load runs a frame
 * so every behaviour has had Awake and Start before a test acts. Reach plays twelve seconds after
 * a trigger so that its sequence has finished. A test that loads a second level starts it from an
 * empty scene, since the Level constructor clears Engine.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One job a test, through the scene that the example builds; one class, since the scene is shared.
/// </summary>
public class LevelTests
{
    static Level Load(int number)
    {
        Level level = new Level(number);
        level.Play(1 / 60f);
        return level;
    }

    /// <summary>The car reaches that point, and the sequence settles.</summary>
    static void Reach(Level level, Collider point)
    {
        level.car.OnTriggerEnter(point);
        level.Play(12);
    }

    static bool Rides(Level level, int passenger)
    {
        // Being aboard is read from the parent, not the position, because children here don't
        // follow their parent's moves.
        return level.passengers[passenger].character.transform.parent == level.car.transform;
    }

    [Fact]
    public void PickUpBoardsThePassengerWhileTheCarStands()
    {
        Level level = Load(2);
        level.car.OnTriggerEnter(level.pickPoint);
        // Level 2 starts at 5 objectives, and the count is expected to fall to 4 on the trigger
        // call itself, before any frame runs.
        Assert.Equal(4, level.gameManager.objectives);
        level.Play(2.1f);
        Assert.Equal(level.pickPoint.transform.position, level.car.transform.position);
        Assert.Equal(level.pickPoint.transform.rotation, level.car.transform.rotation);
        Assert.False(level.carController.canControl);
        Assert.Equal(0, level.controlCanvas.alpha);
        Assert.True(level.passengers[0].animatedCamera.activeSelf);
        Assert.Contains("Walk", level.passengers[0].animator.triggers);
        level.Play(10);
        Assert.True(Rides(level, 0));
        Assert.False(level.passengers[0].character.activeSelf);
        Assert.Equal(level.interactionPoint.transform.position, level.passengers[0].character.transform.position);
        Assert.Equal(1, level.controlCanvas.alpha);
        Assert.True(level.carController.canControl);
        Assert.True(level.counterText.transform.parent.gameObject.activeSelf);
        // 3 is the allowance that Level sets on GMF_GameController.
        Assert.Equal("3", level.counterText.text);
        Assert.False(level.passengers[0].animatedCamera.activeSelf);
    }

    [Fact]
    public void DropOffPutsPassengersOutOneAtATimeAndTheLastCompletesTheLevel()
    {
        // Level 1 takes both passengers at one pick-up, so the drop-off shows them leaving in
        // turn.
        Level level = Load(1);
        Reach(level, level.pickPoint);
        level.car.OnTriggerEnter(level.dropPoint);
        level.Play(2.1f);
        Assert.False(level.counterText.transform.parent.gameObject.activeSelf);
        Assert.True(level.passengers[0].character.activeSelf);
        Assert.False(Rides(level, 0));
        Assert.Equal(level.passengers[0].characterStand.position, level.passengers[0].character.transform.position);
        Assert.Contains("Idle", level.passengers[0].animator.triggers);
        Assert.False(level.passengers[1].character.activeSelf);
        // The second passenger is expected at its stand about two seconds after the first, and the
        // level is expected to complete two seconds after that.
        level.Play(2);
        Assert.Equal(level.passengers[1].characterStand.position, level.passengers[1].character.transform.position);
        Assert.False(level.gameManager.levelCompletePanel.activeSelf);
        level.Play(2);
        Assert.Equal(0, level.gameManager.objectives);
        Assert.True(level.gameManager.levelCompletePanel.activeSelf);
        Assert.Equal(0, level.controlCanvas.alpha);
    }

    [Fact]
    public void DropOffThatIsNotLastGivesTheControlsBack()
    {
        Level level = Load(2);
        Reach(level, level.pickPoint);
        Reach(level, level.dropPoint);
        // 5 at load, less one for the pick and one for the drop, leaves 3, so the level goes on.
        Assert.Equal(3, level.gameManager.objectives);
        Assert.False(level.gameManager.levelCompletePanel.activeSelf);
        Assert.Equal(1, level.controlCanvas.alpha);
        Assert.True(level.carController.canControl);
    }

    [Fact]
    public void ObstacleHitsUseUpTheAllowanceOnlyWithPassengersAboard()
    {
        Level level = Load(1);
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        Assert.Equal(11, level.obstacle.layer);
        Reach(level, level.pickPoint);
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        // The two hits in a row cost one point, taking the counter from 3 to 2. The next two hits,
        // each 3.1 s after the last, cost one point each, so the fourth hit after the pick-up
        // reaches 0 and fails the level.
        Assert.Equal("2", level.counterText.text);
        level.Play(3.1f);
        Assert.Equal(11, level.obstacle.layer);
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        level.Play(3.1f);
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        Assert.Equal("0", level.counterText.text);
        Assert.False(level.carController.canControl);
        Assert.True(level.gameManager.levelFailedPanel.activeSelf);
        // 4.1 s after the failing hit, every passenger is expected out of the car, active and back
        // at the interaction point.
        level.Play(4.1f);
        foreach (CharacterData passenger in level.passengers)
        {
            Assert.True(passenger.character.activeSelf);
            Assert.Null(passenger.character.transform.parent);
            Assert.Equal(level.interactionPoint.transform.position, passenger.character.transform.position);
        }
        // A hit one second into a level 2 drop-off is expected to leave the obstacle's layer
        // unchanged, even twelve seconds later.
        level = Load(2);
        Reach(level, level.pickPoint);
        level.car.OnTriggerEnter(level.dropPoint);
        level.Play(1);
        level.car.OnCollisionEnter(new Collision(level.obstacle));
        level.Play(12);
        Assert.Equal(11, level.obstacle.layer);
    }

    [Fact]
    public void HittingAPedestrianLeavesARagdollInItsPoseAndFailsTheLevel()
    {
        Level level = Load(2);
        level.car.OnCollisionEnter(new Collision(level.pedestrian));
        GameObject ragdoll = GameObject.FindGameObjectWithTag("Ragdoll");
        // The template is inactive and skipped by the tag search, so the object found must be a
        // spawned copy.
        Assert.NotSame(level.ragDoll, ragdoll);
        Assert.Equal(level.pedestrian.transform.position, ragdoll.transform.position);
        Assert.Equal(level.pedestrian.transform.rotation, ragdoll.transform.rotation);
        Transform[] bones = ragdoll.GetComponentsInChildren<Transform>();
        Transform[] pedestrianBones = level.pedestrian.GetComponentsInChildren<Transform>();
        // Bones come back depth first with the root at index 0, so indices 1 and 2 are Hips and
        // Head on both sides; the pedestrian's index 0 is the pedestrian itself.
        Assert.Equal(new[] { "Ragdoll", "Hips", "Head", "Tail" }, System.Array.ConvertAll(bones, bone => bone.name));
        for (int i = 1; i < 3; i++)
        {
            Assert.Equal(pedestrianBones[i].position, bones[i].position);
            Assert.Equal(pedestrianBones[i].rotation, bones[i].rotation);
        }
        // Tail has no pedestrian bone to copy, so it keeps the template's position.
        Assert.Equal(level.ragDoll.GetComponentsInChildren<Transform>()[3].position, bones[3].position);
        Assert.False(level.pedestrian.activeSelf);
        Assert.True(level.gameManager.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void LevelsTwoToEightTakeOnePassengerEachPickUpAndLevelOneTakesAll()
    {
        Level level = Load(2);
        Reach(level, level.pickPoint);
        // In level 2 the first pick-up takes only passenger 0; the second takes passenger 1 after
        // passenger 0 has been dropped.
        Assert.False(Rides(level, 1));
        Reach(level, level.dropPoint);
        Reach(level, level.pickPoint);
        Assert.True(Rides(level, 1));
        Assert.False(Rides(level, 0));
        level = Load(1);
        Reach(level, level.pickPoint);
        Assert.True(Rides(level, 0) && Rides(level, 1));
    }
}
