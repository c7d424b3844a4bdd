/*
 * Drives level 1's hyena, snake, vulture and missile scripts through Game with trigger, collision,
 * key and wait commands. It then checks the printed log and the rigidbody, transform and collider
 * state of named objects. Several checks place an event between two waits, absent after the first
 * and present after the second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void SwordKillsTheHyenaOnlyDuringASwing()
    {
        // Without pressing F, the sword touching the hyena only logs the miss, and the hyena never
        // switches to animation 4.
        var log = Game.Open("1", "enter Sword Hyena");
        Assert.Contains("Hiena not attaked", log);
        Assert.DoesNotContain("Hyena animation = 4", log);

        // F starts a swing, and the 600 ms wait lets it end. The sword is then expected back on
        // the player's position, and the dead hyena to have no enabled collider, no gravity and no
        // horizontal speed.
        log = Game.Run("key F", "enter Sword Hyena", "wait 600");
        Assert.Contains("Player attack = True", log);
        Assert.Contains("Hyena animation = 4", log);
        Assert.Contains("Player attack = False", log);
        Assert.Equal(Game.Get<Transform>("Player").position, Game.Get<Transform>("Sword").position);
        Assert.False(Game.Get<BoxCollider2D>("Hyena").enabled);
        Assert.Equal(0f, Game.Get<Rigidbody2D>("Hyena").gravityScale);
        Assert.Equal(0f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
    }

    [Fact]
    public void HyenaWalksToThePlayerAndStopsShort()
    {
        Assert.Contains("Hyena animation = 2", Game.Open("1"));
        Assert.Equal(-2f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
        Assert.Equal(1f, Game.Get<Transform>("Hyena").localScale.x);

        // After 2.8 s the hyena is expected to have stopped short of the player, between x = 1.0
        // and 1.3.
        Game.Run("wait 2800");
        Assert.Equal(0f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
        Assert.InRange(Game.Get<Transform>("Hyena").position.x, 1.0f, 1.3f);
    }

    [Fact]
    public void HyenaTakesALifeAndRests()
    {
        Assert.Contains("Vidas: 2", Game.Open("1", "hit Hyena Player"));
        // With the player moved to x = -5, the two waits place the end of the post-hit rest
        // between 2.0 s and 2.7 s after the hit, when the speed returns to -2.
        Game.Get<Transform>("Player").position = new Vector3(-5, 1, 0);
        Game.Run("wait 2000");
        Assert.Equal(0f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
        Game.Run("wait 700");
        Assert.Equal(-2f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
    }

    [Fact]
    public void HyenaWaitsWhenBothArePastAnEdge()
    {
        Game.Open("1");
        // Player at x = -12 and hyena at x = -9 are both past an edge, and the hyena is expected
        // to stand still within 100 ms.
        Game.Get<Transform>("Player").position = new Vector3(-12, 1, 0);
        Game.Get<Transform>("Hyena").position = new Vector3(-9, 1, 0);
        Game.Run("wait 100");
        Assert.Equal(0f, Game.Get<Rigidbody2D>("Hyena").velocity.x);
    }

    [Fact]
    public void SnakeDiesFromAboveAndHurtsFromTheSide()
    {
        var log = Game.Open("1", "hit Snake Player");
        Assert.Contains("Vidas: 2", log);
        Assert.Contains("Snake Animation = 1", log);

        // The extra -1 argument gives the hit the test treats as coming from above. The snake
        // switches to animation 2, no life is taken, and it is destroyed within a further 2.1 s.
        log = Game.Run("wait 400", "hit Snake Player -1");
        Assert.Contains("Snake Animation = 2", log);
        Assert.DoesNotContain("Vidas", log);
        Assert.True(Game.Get<Rigidbody2D>("Snake").isKinematic);
        Assert.False(Game.Get<BoxCollider2D>("Snake").enabled);
        Assert.Contains("Snake destroyed", Game.Run("wait 2100"));
    }

    [Fact]
    public void VultureFliesBetweenItsBoundsDroppingMissiles()
    {
        Game.Open("1");
        var vulture = Game.Get<Rigidbody2D>("Vulture");
        Assert.Equal(-5f, vulture.velocity.x);
        Assert.Equal(1f, vulture.transform.localScale.x);

        // From x = 0 at 5 a second it passes minX = -6 and turns.
        Game.Run("wait 1500");
        Assert.Equal(5f, vulture.velocity.x);
        Assert.Equal(-1f, vulture.transform.localScale.x);

        Game.Run("wait 1500");
        // Missiles are found by their clone name among all engine objects. Each moves sideways at
        // 5 a second and spins at +45 when moving left, -45 when moving right.
        var misiles = Engine.Objects.Where(o => o.name == "Misile(Clone)").Select(o => o.GetComponent<Rigidbody2D>()).ToList();
        Assert.InRange(misiles.Count, 2, 7);
        Assert.All(misiles, m => Assert.Equal(5f, Math.Abs(m.velocity.x)));
        Assert.All(misiles, m => Assert.Equal(m.velocity.x < 0 ? 45f : -45f, m.angularVelocity));
    }

    [Fact]
    public void MissileExplodesOnCollisionAndGoes()
    {
        // The ground collision sets explote and freezes rotation, and the missile is gone within
        // 600 ms.
        var log = Game.Open("1", "hit Misile(Clone) Ground");
        Assert.Contains("Misile(Clone) explote = True", log);
        var misile = Game.Get<Rigidbody2D>("Misile(Clone)");
        Assert.True(misile.freezeRotation);
        Assert.Contains("Misile(Clone) destroyed", Game.Run("wait 600"));
        Assert.True(misile == null);
    }

    [Fact]
    public void MissileLeavingTheBoundsIsDestroyed()
    {
        Game.Open("1");
        var misile = Game.Get<Transform>("Misile(Clone)");
        // Leaving the Limits trigger destroys a missile within 20 ms.
        Assert.Contains("Misile(Clone) destroyed", Game.Run("exit Limits Misile(Clone)", "wait 20"));
        Assert.True(misile == null);
    }

    [Fact]
    public void PlayerLeavingTheBoundsReloadsSceneZero()
    {
        // Leaving Limits starts the cross fade, and scene 0 loads between 1.5 s and 2.2 s later.
        var log = Game.Open("1", "exit Limits Player", "wait 1500");
        Assert.Contains("CrossFade fadeOut = True", log);
        Assert.DoesNotContain("Scene 0", log);
        Assert.Contains("Scene 0 Splash loaded", Game.Run("wait 700"));
        // The splash then opens the menu.
        Game.Run("wait 3100");
    }
}
