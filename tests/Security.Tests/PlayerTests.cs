/*
 * Tests of the player: joystick movement, the walk to the attack, firing from the stick and from
 * animation events, guns and their projectiles, mining rocks onto the stack on the back, and
 * ragdoll forces. Scene tests build the level with Scene.Build and drive it with Play command
 * strings; the rest assemble only the objects they need. Private fields are read and written by
 * reflection through FieldOf, which also searches base classes.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    public class PlayerTests : SceneTest
    {
        /// <summary>
        /// An ALife whose OnHealthChange does nothing, giving a bare life for projectiles to hit.
        /// </summary>
        private class Target : ALife
        {
            public override void OnHealthChange() { }
        }

        /// <summary>
        /// Walks up the base types until a field is found; an unknown name reaches a null type and
        /// throws NullReferenceException.
        /// </summary>
        private static FieldInfo FieldOf(System.Type type, string name) =>
            type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? FieldOf(type.BaseType, name);

        private static T Get<T>(object target, string name) => (T)FieldOf(target.GetType(), name).GetValue(target);

        private static void Set(object target, string name, object value) => FieldOf(target.GetType(), name).SetValue(target, value);

        /// <summary>
        /// With a null parent the object stays at the root; false keeps its local position and
        /// rotation.
        /// </summary>
        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The BoxCollider lets a projectile's trigger find the enemy.
        /// </summary>
        private static Target Enemy(float z)
        {
            var enemy = Child<Target>(null, "Enemy");
            enemy.transform.position = new Vector3(0f, 0f, z);
            enemy.health = 100f;
            enemy.gameObject.AddComponent<BoxCollider>();
            return enemy;
        }

        /// <summary>
        /// FindObjectsByType leaves out inactive objects by default, so a projectile deactivated
        /// after a hit no longer counts.
        /// </summary>
        private static Projectile[] Shots() => Object.FindObjectsByType<Projectile>(FindObjectsSortMode.None);

        private static int Count(string name) => Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Count(g => g.name == name);

        // The prefab waits inactive; its clones come out active.
        private static T Action<T>(float baseDamage) where T : IGunAction
        {
            // The bullet sits under an inactive parent, so the prefab never runs on its own.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var bullet = Child<Projectile>(prefabs.transform, "Bullet").gameObject;
            bullet.AddComponent<Rigidbody>();
            bullet.AddComponent<BoxCollider>();
            var action = ScriptableObject.CreateInstance<T>();
            Set(action, "bulletPref", bullet);
            Set(action, "speed", 10f);
            Set(action, "baseDamage", baseDamage);
            // Only MultiPellet has a pellet count; it is set to 3 for it.
            if (action is MultiPellet)
                Set(action, "pelletCount", 3);
            return action;
        }

        private static PlayerRockDepositor Depositor(Transform parent)
        {
            // Three bricks start on the back, matching the index of 3; size sets the spacing of
            // the rows.
            var back = Host.Create<PlayerRockDepositor>("Back", parent);
            Set(back, "bricks", Enumerable.Range(0, 3).Select(i => Child<Transform>(back.transform, "Brick").gameObject).ToArray());
            Set(back, "index", 3);
            Set(back, "size", new Vector3(1f, 0.5f, 0f));
            return back;
        }

        [Fact]
        public void JoystickMovesThePlayer()
        {
            // The preference is stored before the scene is built.
            PlayerPrefs.SetInt("JackHammerPurchased", 1);
            Scene.Build();
            var player = Find<PlayerController>("Player");
            var animator = player.animator;
            var walk = Get<ParticleSystem>(player, "playerWalkParticle");
            animator.SetBool("isHammering", true);

            // The stick must clear the hammering flag and start the walk particle looping.
            Program.Play("stick 1 1");
            Program.Play("wait 0.5");
            var moved = player.transform.position;
            Assert.True(moved.x > 1f && moved.z > 1f && walk.isPlaying && walk.main.loop && !animator.GetBool("isHammering"));
            var stick = Host.Find("UI/Joystick").GetComponent<Joystick>();
            // The animator's X and Z are the joystick's axes as read back from it.
            Assert.Equal(new Vector2(stick.Horizontal, stick.Vertical), new Vector2(animator.GetFloat("X"), animator.GetFloat("Z")));

            animator.SetBool("isWalk", true);
            // Letting go stops the player at once and turns off the walk flag and the particle's
            // loop.
            Program.Play("stick 0 0");
            moved = player.transform.position;
            Program.Play("wait 0.1");
            Assert.Equal(moved, player.transform.position);
            Assert.False(animator.GetBool("isWalk") || walk.main.loop);
        }

        // Once the battle has started the player walks up to the enemy in front and gets ready to attack it.
        [Fact]
        public void AttackStateWalksToTheTargetThenAttacks()
        {
            Scene.Build();
            Play("wait 1", "enter EnemyBase Player", "enter Player/Front EnemyBase/Sniper", "wait 1");
            var player = Find<PlayerController>("Player");
            // After 1 s the player has moved more than 3 along z but is not yet ready to attack.
            Assert.True(player.transform.position.z > 3f && !player.animator.GetBool("ReadyForAttack"));
            Play("wait 10");
            // The walk ends 2 to 3.01 units from the sniper, and only then is the attack flag set.
            Assert.InRange(Vector3.Distance(player.transform.position, Host.Find("EnemyBase/Sniper").transform.position), 2f, 3.01f);
            Assert.True(player.animator.GetBool("ReadyForAttack"));
        }

        // Moving the stick stops the fire and letting it go fires; the fire event shoots the nearest enemy in
        // front and hits all in the front zone; with none there it hides the hammer and fires nothing.
        [Fact]
        public void TheStickFiresAndTheFireEventShootsTheEnemiesInFront()
        {
            Scene.Build();
            var weapon = Find<PlayerWeaponController>("Player");
            // With no enemy in front the fire event hides the hammer and spawns no projectile.
            Play("wait 1", "anim Player/PlayerCustomizationParent FireBulletEvent");
            Assert.False(weapon.JackHammer.gameObject.activeSelf);
            Assert.Empty(Shots());
            Play("stick 1 0", "wait 0.1");
            Assert.True(weapon.animator.GetBool("ForceRun"));
            Play("stick 0 0", "wait 0.1");
            Assert.False(weapon.animator.GetBool("ForceRun"));

            Play("enter EnemyBase Player", "enter Player/Front EnemyBase/Sniper", "enter Player/Front EnemyBase/Spy", "wait 10",
                "anim Player/PlayerCustomizationParent FireBulletEvent");
            // Both enemies in the front zone take the same damage, 20 to 30.
            var dealt = 100f - Find<NPCLife>("EnemyBase/Spy").health;
            Assert.InRange(dealt, 20f, 30f);
            Assert.Equal(dealt, 100f - Find<NPCLife>("EnemyBase/Sniper").health);
            // One projectile is spawned, moving toward positive z.
            var shot = Assert.Single(Shots());
            Assert.True(shot.GetComponent<Rigidbody>().velocity.z > 0f);
        }

        [Fact]
        public void GunsFireProjectilesThatHitOnceOrExpire()
        {
            Host.Create<UtilityController>("Utility");
            var rifle = Host.Create<Rifle>("Rifle");
            Set(rifle, "gunAction", Action<Automatic>(5f));
            var shotgun = Host.Create<Shotgun>("Shotgun");
            Set(shotgun, "fireShotgun", Action<MultiPellet>(4f));

            // Six pellets at a base damage of 4 come from the shotgun; their velocities are not
            // all equal.
            rifle.Fire(Vector3.forward, 7f);
            shotgun.Fire(Vector3.forward);
            var volley = Shots().Where(p => p.baseDamage == 4f).Select(p => p.GetComponent<Rigidbody>().velocity).ToList();
            Assert.Equal(6, volley.Count);
            Assert.True(volley.Distinct().Count() > 1);
            Host.Step(0.5f);
            rifle.Fire(Vector3.forward);
            var shot = Shots().Single(p => p.baseDamage == 5f);

            var enemy = Enemy(1f);
            // Entering its own collider does not end the shot.
            shot.SendMessage("OnTriggerEnter", shot.GetComponent<BoxCollider>());
            Assert.True(shot.gameObject.activeSelf);
            // A collider on a child object still hurts the Target above it: 5 damage leaves 95 and
            // ends the shot.
            shot.SendMessage("OnTriggerEnter", Child<BoxCollider>(enemy.transform, "Arm"));
            Assert.Equal(95f, enemy.health);
            Assert.False(shot.gameObject.activeSelf);
            Assert.Equal(7, Shots().Length);
            Host.Step(0.55f);
            // After 0.55 more seconds every remaining projectile has expired.
            Assert.Empty(Shots());
        }

        // Touching a rock shakes it; the hammer's hit breaks it once, gives a rock to the count and the stack on the
        // back, and a new rock grows after the stored delay or two seconds.
        [Theory]
        [InlineData(null, 2f)]
        [InlineData(0.5f, 0.5f)]
        public void TheHammerBreaksTheTouchedRockIntoTheStackAndANewRockGrows(float? stored, float delay)
        {
            if (stored != null)
                PlayerPrefs.SetFloat("deltaRockSpawnTime", stored.Value);
            Scene.Build();
            var rock = Host.Find("Rock").GetComponent<RockController>();
            // A hammer event before any rock is touched leaves the rock unchanged.
            Play("anim Player/PlayerCustomizationParent JackHammerAnimEvent", "wait 0.1");
            Assert.Equal(Vector3.one, rock.transform.localScale);

            Play("enter Player Rock", "wait 0.1");
            Assert.NotEqual(Vector3.one, rock.transform.localScale);
            Assert.True(Find<PlayerWeaponController>("Player").JackHammer.gameObject.activeSelf);

            // Two hammer events break the rock: its collider is off, its material is the broken
            // one and the count is 1.
            Play("anim Player/PlayerCustomizationParent JackHammerAnimEvent", "anim Player/PlayerCustomizationParent JackHammerAnimEvent");
            Assert.False(rock.GetComponent<Collider>().enabled);
            Assert.Same(Get<Material>(rock, "broken"), rock.GetComponent<MeshRenderer>().material);
            Assert.Equal(1, PPController.GetRockCount());
            Play("wait 0.7");
            Assert.False(rock.gameObject.activeSelf);
            Assert.Null(GameLoopControllerScript.instance.CurrentMineTransform);
            // The stack's index rises from 3 to 4.
            Assert.Equal(4, Get<int>(Find<PlayerRockDepositor>("Player/RockStack"), "index"));

            // With a delay of 2: 0.7 + 1.8 = 2.5 s after the break there is no new rock, and 0.25
            // s later one stands where the old rock was.
            Play($"wait {delay - 0.2f}");
            Assert.Null(Host.Find("Rock(Clone)"));
            Play("wait 0.25");
            Assert.Equal(rock.transform.position, Host.Find("Rock(Clone)").transform.position);
        }

        [Fact]
        public void TheRockStackGrowsInRowsAndShrinksFromTheTop()
        {
            // The three starting bricks are shown as clones within half a second.
            var back = Depositor(null);
            Host.Step(0.5f);
            Assert.Equal(3, Count("Brick(Clone)"));

            // Four deposited rocks make seven bricks; the top one ends at local (-1, 1, 0).
            EventsController.RaiseBulkDepositRockEvent(4);
            Host.Step(1.5f);
            Assert.Equal(7, Count("Brick(Clone)"));
            var top = back.transform.GetChild(back.transform.childCount - 1);
            Assert.Equal(new Vector3(-1f, 1f, 0f), top.localPosition);

            EventsController.RaiseUseRockEvent();
            Host.Step(0.5f);
            Assert.Equal(6, Count("Brick(Clone)"));
            // The removed brick is the top one; Unity's equality makes a destroyed object compare
            // equal to null.
            Assert.True(top == null);
            EventsController.RaiseBulkUseRockEvent(10);
            // Using 10 rocks with only 6 stacked leaves no bricks.
            Host.Step(3f);
            Assert.Equal(0, Count("Brick(Clone)"));
        }

        [Theory]
        [InlineData(9, 1f, 5f)]
        [InlineData(11, 20f, 33f)]
        [InlineData(0, 0f, 3f)]
        public void ApplyForcePushesTheBodiesByLayer(int layer, float min, float max)
        {
            Ragdoll ragdoll = null;
            Rigidbody limb = null;
            Host.LoadScene(() =>
            {
                ragdoll = Host.Create<Ragdoll>("Body");
                ragdoll.gameObject.AddComponent<Animator>();
                limb = Child<Rigidbody>(Get<Transform>(ragdoll, "root"), "Limb");
            });
            ragdoll.gameObject.layer = layer;

            // Whatever the layer, the Animator must be off and the limb non-kinematic; the push
            // along z depends on the layer.
            ragdoll.ApplyForce(Vector3.forward);
            Assert.False(ragdoll.GetComponent<Animator>().enabled || limb.isKinematic);
            Assert.InRange(limb.velocity.z, min, max);
        }

    }
}
