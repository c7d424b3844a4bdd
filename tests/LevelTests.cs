/*
 * Checks level 1's coins, lives, achievements, chest, door, jump platform, camera and enemy
 * turning. Each test opens the scene with wiped saved data, sends commands, then reads the log,
 * the GameManager singleton's counters and PlayerPrefs. Run keeps saved data between calls, which
 * the first-time-only checks rely on.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void FadeOutStartsTheCrossFade()
    {
        Assert.Contains("CrossFade fadeOut = True", Game.Open("1", "call CrossFade FadeOut"));
    }

    [Fact]
    public void CoinsAddTheirValueToTheScoreAndGo()
    {
        // Coin1 is worth 5, as the goal test's money 5 shows, so Coin2 adds 10 to reach 15. Both
        // coins are removed and the manager plays the coin sound.
        var log = Game.Open("1", "enter Coin1 Player", "enter Coin2 Player", "wait 50");
        Assert.Equal(15f, GameManager.Instance.PuntosTotates);
        Assert.Contains("Score text \"15\"", log);
        Assert.Contains("Coin1 destroyed", log);
        Assert.Contains("Coin2 destroyed", log);
        Assert.Contains("GameManager plays coin", log);
    }

    [Fact]
    public void EachHitCostsALifeAndTheLastOneReloadsSceneZero()
    {
        // Lives go off from the top: the first hit hides Life3, the second Life2, and neither
        // kills the player.
        var log = Game.Open("1", "hit Snake Player", "hit Snake Player");
        Assert.Contains("Life3 active False", log);
        Assert.Contains("Life2 active False", log);
        Assert.Contains("GameManager plays life lost", log);
        Assert.DoesNotContain("Player die", log);

        // The third hit hides Life1 and starts the death, and scene 0 loads between 2.5 s and 3.3
        // s after it.
        log = Game.Run("hit Snake Player", "wait 2500");
        Assert.Contains("Life1 active False", log);
        Assert.Contains("Player die = True", log);
        Assert.DoesNotContain("Scene 0", log);
        Assert.Contains("Scene 0 Splash loaded", Game.Run("wait 800"));
        // The splash then opens the menu.
        Game.Run("wait 3100");
    }

    [Fact]
    public void RecuperarVidaRefusesAtFullHealthElseShowsTheIcon()
    {
        // At three lives the call returns False; after one hit it returns True and shows Life3
        // again.
        Assert.Contains("RecuperarVida() = False", Game.Open("1", "call GameManager RecuperarVida"));
        var log = Game.Run("hit Snake Player", "call GameManager RecuperarVida");
        Assert.Contains("RecuperarVida() = True", log);
        Assert.Contains("Life3 active True", log);
    }

    [Fact]
    public void BombCostsALifeAndThrowsThePlayer()
    {
        // A missile hit costs a life, marks the manager as touched by a bomb and throws the player
        // up and to the left.
        Assert.Contains("Vidas: 2", Game.Open("1", "hit Misile(Clone) Player", "wait 50"));
        Assert.True(GameManager.Instance.TochedByBomb);
        var velocity = Game.Get<Rigidbody2D>("Player").velocity;
        Assert.True(velocity.x < 0 && velocity.y > 0);
    }

    [Fact]
    public void AchievementBoxStoresAndShowsTheFirstTimeOnly()
    {
        // The first entry stores archivement[2] as 1 and shows the panel, which hides within 3.1
        // s. With the key still stored, a second entry prints neither line.
        var log = Game.Open("1", "enter AchievementBox Player");
        Assert.Contains("Archivement (2) completed", log);
        Assert.Contains("AchievementPanel show = True", log);
        Assert.Equal(1, PlayerPrefs.GetInt("archivement[2]"));
        Assert.Contains("AchievementPanel show = False", Game.Run("wait 3100"));

        log = Game.Run("enter AchievementBox Player");
        Assert.DoesNotContain("completed", log);
        Assert.DoesNotContain("AchievementPanel", log);
    }

    [Fact]
    public void AchievementOneOnlyWhileNoBombHasHit()
    {
        Assert.Contains("AchievementPanel show = True", Game.Open("1", "enter Achievement1 Player"));
        Assert.Equal(1, PlayerPrefs.GetInt("archivement[1]"));

        // After wiping again, a bomb hit before the entry leaves archivement[1] unset, so GetInt
        // reads the default 0.
        PlayerPrefs.DeleteAll();
        Game.Run("hit Misile(Clone) Player", "enter Achievement1 Player", "wait 3100");
        Assert.Equal(0, PlayerPrefs.GetInt("archivement[1]"));
    }

    [Fact]
    public void ChestOpensOnceAndAddsItsKeysAfterTwoSeconds()
    {
        // Opening shows x2 at once but adds the keys only after two seconds. A second E on the
        // open chest prints nothing and adds nothing.
        var log = Game.Open("1", "enter Chest Player", "key E");
        Assert.Contains("Chest open = True", log);
        Assert.Contains("Chest plays chest open", log);
        Assert.Contains("ChestKeyCount text \"x2\"", log);
        Assert.Equal(0, GameManager.Instance.LlavesRecogidas);

        Game.Run("wait 2100");
        Assert.Equal(2, GameManager.Instance.LlavesRecogidas);
        Assert.DoesNotContain("Chest", Game.Run("key E", "wait 2100"));
        Assert.Equal(2, GameManager.Instance.LlavesRecogidas);
    }

    [Fact]
    public void DoorStaysShutWithoutAKeyAndOpensWithOne()
    {
        // With no key the door only plays its fail sound. After the chest's two keys arrive,
        // opening uses one, leaving 1, and turns the sprite's collider into a trigger, which Unity
        // does not treat as solid.
        var log = Game.Open("1", "enter Door Player", "key E");
        Assert.Contains("Door plays door fail", log);
        Assert.DoesNotContain("DoorSprite open", log);

        log = Game.Run("enter Chest Player", "key E", "wait 2100", "enter Door Player", "key E");
        Assert.Contains("Door plays door open", log);
        Assert.Contains("DoorSprite open = True", log);
        Assert.Equal(1, GameManager.Instance.LlavesRecogidas);
        Assert.True(Game.Get<BoxCollider2D>("DoorSprite").isTrigger);
    }

    [Fact]
    public void JumpPlatformLaunchesUpWhateverTheVerticalSpeed()
    {
        Game.Open("1");
        var player = Game.Get<Rigidbody2D>("Player");
        // The platform sets the vertical speed rather than adding to it: from -7 it becomes 15,
        // not 8.
        player.velocity = new Vector2(0, -7);
        Game.Run("enter GoUp Player");
        Assert.Equal(15f, player.velocity.y);
    }

    [Fact]
    public void CameraMovesInScreenHeightSteps()
    {
        Game.Open("1");
        var camera = Game.Get<Transform>("Camera");
        // The camera sits at the middle of each 10-unit screen band: y = 5 for 0 to 10, and 15 for
        // 10 to 20.
        Assert.Equal(5f, camera.position.y);
        // 15 units a second from y = 1 reaches the second screen, 10 to 20, in one second.
        Game.Run("enter GoUp Player", "wait 1000");
        Assert.Equal(15f, camera.position.y);
    }

    [Fact]
    public void VoltearEnemigosTurnsEnemiesTowardThePlayer()
    {
        Game.Open("1", "call GameManager VoltearEnemigos");
        var snake = Game.Get<Transform>("Snake");
        // With the player at its start the snake gets localScale.x -1. Moving the player to x = -5
        // flips it to 1, so the sign follows the player's side.
        Assert.Equal(-1f, snake.localScale.x);

        Game.Get<Transform>("Player").position = new Vector3(-5, 1, 0);
        Game.Run("call GameManager VoltearEnemigos");
        Assert.Equal(1f, snake.localScale.x);
    }
}
