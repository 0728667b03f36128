/*
 * Tests of combat: each test builds a few units by hand or a whole scene through Scene.Build,
 * advances simulated time with Host.Step or Play, and asserts on health, particle state, spawned
 * objects and raised events. F, Set and Get reach private fields by reflection, so every name
 * passed as a string must match a field on the component's runtime type. Unit makes a one-sided
 * NPCLife that hits and targeting can find, and creates the UI on first use. Seed fixes
 * UnityEngine.Random so a random branch of the code under test can be chosen. Handlers added to
 * static EventsController events are removed again within the test that added them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

namespace Security.Tests
{
    public class BattleTests : SceneTest
    {
        /// <summary>
        /// Only fields visible on the runtime type are searched; a private field declared on a base
        /// class is not found, and the null FieldInfo then makes Set and Get throw
        /// NullReferenceException.
        /// </summary>
        private static FieldInfo F(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        private static void Set(object o, string name, object value) => F(o, name).SetValue(o, value);
        /// <summary>
        /// The cast must match the field's declared type, or InvalidCastException is thrown.
        /// </summary>
        private static T Get<T>(object o, string name) => (T)F(o, name).GetValue(o);
        /// <summary>
        /// Reads a private ParticleSystem field and reports whether it is playing at the moment of
        /// the call.
        /// </summary>
        private static bool Playing(object o, string name) => Get<ParticleSystem>(o, name).isPlaying;

        // A unit of one side with a collider and an agent; its hits flash the vignette, so the UI is there too.
        private static NPCLife Unit(string name, float x, float z, bool enemy, float power = 10)
        {
            // While UIManager.Instance is set, later calls reuse it instead of creating a second
            // manager and vignette.
            if (UIManager.Instance == null)
                Host.Create<UIManager>("UI").visualFeedBack = Host.Create<UIVisualFeedBack>("Vignette");
            // The collider lets triggers and blasts find the unit; the agent is there for code
            // that moves it.
            var go = new GameObject(name, typeof(BoxCollider), typeof(NavMeshAgent));
            // Tag and layer both follow the side: the base trigger test tells units apart by layer
            // alone.
            go.tag = enemy ? BattleLand.Tag.Enemy : BattleLand.Tag.Player;
            go.layer = enemy ? BattleLand.Layer.Enemy : BattleLand.Layer.Player;
            go.transform.position = new Vector3(x, 0, z);
            // Team is Bad for an enemy and Good otherwise; power defaults to 10, and the aircraft
            // and horseman tests pass 20 and 60.
            var life = go.AddComponent<NPCLife>();
            life.team = enemy ? ALife.Team.Bad : ALife.Team.Good;
            life.Attributes.AttackPower = power;
            return life;
        }

        /// <summary>
        /// A type argument lets a caller add a concrete subclass while receiving it as T, as the
        /// aircraft test does with IAttack; without it T itself is added.
        /// </summary>
        private static T Add<T>(Component on, Type type = null) where T : Component
        {
            // The component is already on the object before the cast, so a type that does not
            // derive from T leaves it attached and then throws InvalidCastException.
            var c = on.gameObject.AddComponent(type ?? typeof(T));
            Host.Fill(c);
            return (T)c;
        }

        // Seeds Random so that its next Range(min, max) is wanted.
        private static void Seed(int min, int max, Func<int, bool> wanted)
        {
            // Seeds 0 to 999 are tried in order and the first whose first Range(min, max) passes
            // wanted is kept; First throws if none does. Random is then set to that seed again so
            // the code under test draws the same value. The int Range excludes max, so Seed(1, 4,
            // s => s == 3) asks for the highest of 1, 2 and 3.
            var seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return wanted(UnityEngine.Random.Range(min, max)); });
            UnityEngine.Random.InitState(seed);
        }

        // Shots play a clip, and there is no Resources folder here.
        private static void Audio()
        {
            // The step lets the managers run a first frame; the clip array is set after it, and
            // its single entry is null.
            Host.Create<GameManager>("GM");
            var audio = Host.Create<AudioManager>("Audio");
            Host.Step(0.02f);
            Set(audio, "playerSMGClip", new AudioClip[1]);
        }

        /// <summary>
        /// DoAttack is given Vector3.one both times, yet the expected gun target is the enemy's
        /// position (5, 0, 0) plus its Center (0, 1, 0); with no enemy the target stays at zero.
        /// </summary>
        [Fact]
        public void RamboWalksWithoutAnEnemyAndFiresAtOne()
        {
            Host.Create<GameManager>("GM");
            RamboAttack rambo = null;
            // The miniGun field is set inside the LoadScene callback, together with the unit it
            // belongs to.
            Host.LoadScene(() => Set(rambo = Add<RamboAttack>(Unit("Rambo", 0, 0, false)), "miniGun", Host.Create<AutoGun>("Gun")));
            var gun = Get<AutoGun>(rambo, "miniGun");
            Host.Step(0.02f);

            rambo.DoAttack(Vector3.one);
            Assert.Equal(Vector3.zero, gun.targetPos);
            Unit("Enemy", 5, 0, true).Center = Vector3.up;
            rambo.DoAttack(Vector3.one);
            Assert.Equal(new Vector3(5, 1, 0), gun.targetPos);
        }

        [Fact]
        public void TankShellExplodesAfterItsFlightAndNoneStartsAtZeroHealth()
        {
            var bullet = new GameObject("Bullet", typeof(ParticleSystem));
            Set(Host.Create<ParticleManager>("Particles"), "particlePrefabs", new[] { bullet });
            TankAttack tank = null;
            Host.LoadScene(() => tank = Add<TankAttack>(Unit("Tank", 0, 0, false)));
            // damageRadius 4 and maxDamage 40 give the numbers below: Near, at the aim point,
            // loses the full 40; Far, 2 units off, loses 20.
            Set(tank, "damageRadius", 4f);
            Set(tank, "maxDamage", 40);
            Get<Transform>(tank, "tankCanon").gameObject.layer = BattleLand.Layer.Enemy;
            // MainModule is a handle, so setting duration on this copy changes the system itself.
            var explosion = Get<ParticleSystem>(tank, "explosion").main;
            explosion.duration = 0.5f;
            var near = Unit("Near", 10, 0, true);
            var far = Unit("Far", 12, 0, true);
            Host.Step(0.02f);

            // At 0.25 s the shell is still in flight and nobody is hurt; by 0.85 s it has burst.
            tank.DoAttack(near.transform.position);
            Host.Step(0.25f);
            Assert.Equal(100, near.health);
            Host.Step(0.6f);
            Assert.Equal((60f, 80f), (near.health, far.health));
            // Killing the tank must play its death explosion, and a further DoAttack must spawn no
            // shell.
            tank.GetComponent<ALife>().Hit(100);
            Assert.True(Playing(tank, "deathExplosion"));
            tank.DoAttack(near.transform.position);
            // Two objects named "Bullet…": the prefab and the first shot's clone, so the attack
            // after death added none.
            Assert.Equal(2, Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Count(g => g.name.StartsWith("Bullet")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void JeepFiresOneBurstOrTwoOnAHighRoll(bool highRoll)
        {
            Audio();
            JeepAttack jeep = null;
            Host.LoadScene(() => Set(jeep = Add<JeepAttack>(Unit("Jeep", 0, 0, false)), "gatlingGun", Host.Create<GatlingGun>("Gatling")));
            var fire = Get<ParticleSystem>(Get<GatlingGun>(jeep, "gatlingGun"), "fireParticle");
            Host.Step(0.02f);

            // Range(0, 20) yields 0 to 19, so a high roll is one of 16 to 19; the seed forces that
            // case or its opposite.
            Seed(0, 20, roll => roll >= 16 == highRoll);
            jeep.DoAttack(new Vector3(0, 0, 5));
            Host.Step(0.4f);
            Assert.True(fire.isPlaying);
            Host.Step(0.35f);
            // At 0.75 s only the high roll still fires, its second burst following the first.
            Assert.Equal(highRoll, fire.isPlaying);
        }

        [Fact]
        public void MammothTankFiresFromBothBarrelsAndDealsAreaDamage()
        {
            Host.Create<GameManager>("GM");
            MammothTankAttack attack = null;
            // The attack is put on the same object as MammothTank, so GetComponent<ALife> below
            // finds the tank's life.
            Host.LoadScene(() => attack = Add<MammothTankAttack>(new GameObject("Mammoth").AddComponent<MammothTank>()));
            attack.GetComponent<ALife>().Attributes.AttackPower = 25;
            Set(attack, "damageRadius", 2f);
            var enemy = Unit("Enemy", 0, 7.5f, true);
            Host.Step(0.02f);

            // Three shells, the largest count Range(1, 4) can give.
            Seed(1, 4, shells => shells == 3);
            attack.DoAttack(enemy.transform.position);
            Assert.True(Playing(attack, "shootCanon1") && Playing(attack, "shootCanon2"));
            // The blasts are where the shells land, 6.5 to 8.5 ahead; the shells go, and their effects once played.
            Host.Step(1.1f);
            // A loss of 50, twice the attack power of 25.
            Assert.Equal(50, enemy.health);
            // The shells' objects are gone after their flight.
            Assert.Null(Host.Find("arrowPrefab(Clone)"));
            Host.Step(5f);
            Assert.Null(Host.Find("explosion1(Clone)") ?? Host.Find("explosion2(Clone)"));
        }

        [Fact]
        public void MissileTruckAlternatesLaunchPointsAndItsRocketDamagesOnLanding()
        {
            Audio();
            MissileTruckAttack attack = null;
            Host.LoadScene(() => attack = Add<MissileTruckAttack>(new GameObject("Truck").AddComponent<MissileTruck>()));
            // The ALifeVisual is added on the truck's private visual object.
            Add<ALifeVisual>(Get<GameObject>(attack, "visual").transform);
            attack.GetComponent<ALife>().Attributes.AttackPower = 30;
            var enemy = Unit("Enemy", 0, 10, true);
            var points = new[] { "launchPoint1", "launchPoint2" }.Select(p => Get<Transform>(attack, p).gameObject).ToArray();
            Host.Step(0.02f);

            // At 1.1 s the rocket has not landed; by 1.6 s it has.
            attack.DoAttack(enemy.transform.position);
            Host.Step(1.1f);
            Assert.Equal(100, enemy.health);
            Host.Step(0.5f);
            // The first launch used launchPoint1 and leaves it inactive while launchPoint2 stays
            // active; the hit takes the 30 of attack power.
            Assert.Equal((70f, false, true), (enemy.health, points[0].activeSelf, points[1].activeSelf));
            Assert.Equal(enemy.transform.position, Get<ParticleSystem>(attack, "explosion").transform.position);
            // The second launch comes from launchPoint2 and deactivates it; health drops again by
            // 30, to 40.
            attack.DoAttack(enemy.transform.position);
            Host.Step(1.6f);
            Assert.Equal((40f, false), (enemy.health, points[1].activeSelf));
        }

        [Theory]
        [InlineData(typeof(FighterAttack))]
        [InlineData(typeof(HelicopterAttack))]
        public void AircraftBombsFromAlternatingPointsAndDiesWithItsEvent(Type type)
        {
            Host.Create<GameManager>("GM");
            IAttack attack = null;
            // Power 20 makes each bomb cost the enemy 20; Other, 5 units behind it, lies outside
            // the 3-unit damage radius.
            Host.LoadScene(() => attack = Add<IAttack>(Unit("Plane", 0, 0, false, 20), type));
            Set(attack, "damageRadius", 3f);
            Get<Transform>(attack, "launchPoint1").position = Vector3.left;
            Get<Transform>(attack, "launchPoint2").position = Vector3.right;
            var deaths = 0;
            // onDeathEvent is a private UnityEvent; the counter shows it fires exactly once on
            // death.
            Get<UnityEngine.Events.UnityEvent>(attack, "onDeathEvent").AddListener(() => deaths++);
            var enemy = Unit("Enemy", 0, 10, true);
            var other = Unit("Other", 0, 15, true);
            Host.Step(0.02f);

            var bombs = new List<Vector3>();
            for (var i = 0; i < 2; i++)
            {
                attack.DoAttack(enemy.transform.position);
                // Single throws unless exactly one bomb exists, so each bomb must be gone within
                // the 1.05 s step before the next attack.
                bombs.Add(Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Single(g => g.name == "bombPrefab(Clone)").transform.position);
                Host.Step(1.05f);
            }
            Assert.Equal(new[] { Vector3.left, Vector3.right }, bombs);
            // Two bombs of 20 leave the enemy at 60; the explosion is still playing after the
            // second step.
            Assert.Equal((60f, 100f, true), (enemy.health, other.health, Playing(attack, "explosion")));
            attack.GetComponent<ALife>().Hit(100);
            Assert.Equal(1, deaths);
        }

        /// <summary>
        /// Matches the exact object name, such as "Soldier(Clone)" for instances of a prefab.
        /// </summary>
        private static List<NPCController> Units(string name) =>
            Object.FindObjectsByType<NPCController>(FindObjectsSortMode.None).Where(n => n.gameObject.name == name).ToList();

        // The player entering the enemy's base starts the battle once: ten soldiers a side, the attack state,
        // the waves; every tick our soldiers head for the enemy base and each enemy hits our first soldier, whose
        // ragdoll is pushed when it dies and who leaves the battle's list.
        [Fact]
        public void ThePlayerEnteringTheEnemyBaseStartsTheBattleOnce()
        {
            Scene.Build();
            // The second entry into the base must not start another battle: the counts below stay
            // at ten a side.
            Play("wait 1", "enter EnemyBase Player", "enter EnemyBase Player");
            var soldiers = Units("Soldier(Clone)");
            Assert.Equal((10, 10), (soldiers.Count, Units("Raider(Clone)").Count));
            Assert.True(GameLoopControllerScript.instance.IsAttackState && !WaveSystem.Instance.EnableIdle);
            Assert.Equal(1, WaveSystem.Instance.wave);

            Play("wait 3.5");
            // The first soldier is skipped because it is the one the enemies kill.
            Assert.All(soldiers.Skip(1), s => Assert.Equal(new Vector3(0, 0, 40), s.agent.destination));
            Assert.Equal((0f, NPCState.Dead), (soldiers[0].health, soldiers[0].state));
            // Both the Animator disabled and the Rigidbody non-kinematic are required: physics
            // must drive the dead body.
            Assert.False(soldiers[0].GetComponentInChildren<Ragdoll>().GetComponent<Animator>().enabled || soldiers[0].GetComponentInChildren<Rigidbody>().isKinematic);
            Play("wait 1");
            // The dead soldier leaves AIManager's private allNPC list only after the extra second.
            Assert.DoesNotContain(soldiers[0], Get<List<NPCController>>(AIManager.Instance, "allNPC"));
        }

        // A battle loaded again after its scene went ends once: the manager that went hears no more events.
        [Fact]
        public void ABattleLoadedAgainEndsOnce()
        {
            Scene.Build();
            Play("wait 2");
            // Host.Reset removes the first scene before it is built again, so its managers are
            // gone when Win is called.
            Host.Reset();
            Scene.Build();
            Win();
            Play("wait 5");
            // Five seconds after the win, the one-click timer must lie between 15 and 20.
            Assert.InRange(ATime.Instance.oneClickTimeLeft, 15f, 20f);
        }

        // The waves stay idle until the battle starts, then advance one a stage time, each start
        // reaching the tutorial; a wave of our soldiers all dead brings the next attack's, once.
        [Fact]
        public void WavesAdvanceByTheStageTimeAndAClearedWaveBringsTheNextAttack()
        {
            Scene.Build();
            var starts = 0;
            Action start = () => starts++;
            EventsController.OnWaveTimerStartEvent += start;
            Play("wait 3");
            Assert.Equal((true, 0, 0), (WaveSystem.Instance.EnableIdle, WaveSystem.Instance.wave, starts));

            Play("enter EnemyBase Player", "wait 15");
            // Twenty soldiers are alive 15 s after the battle starts.
            Assert.Equal(20, Units("Soldier(Clone)").Count);
            Assert.NotEmpty(WaveSystem.Instance.allAlive);
            Assert.False(Get<ReturnHomeMarker>(Find<TutorialManager>("TutorialManager"), "enemyBaseMarker").gameObject.activeSelf);
            // Wave 1 and its first timer start arrive only after 14 more seconds, 32 s in all.
            Play("wait 14");
            Assert.Equal((1, 1), (WaveSystem.Instance.wave, starts));
            // Two seconds later the stage is 1 and wave 2 has started, with one more timer start.
            Play("wait 2");
            EventsController.OnWaveTimerStartEvent -= start;
            Assert.Equal((1, 2, 2), (WaveSystem.Instance.stage, WaveSystem.Instance.wave, starts));
        }

        // A soldier fires every second at what enters its zone, once more when it leaves, then stops; its
        // bullets fly toward the target and hurt what they hit.
        [Theory]
        [InlineData("Sniper", "rifle")]
        [InlineData("Shieldman", "pistol")]
        [InlineData("Shotgun", "shotgun")]
        [InlineData("Spy", "pistol")]
        public void SoldierFiresAtWhatEntersItsZoneUntilItLeaves(string unit, string gunField)
        {
            Scene.Build();
            var gun = Find<BaseGun>($"EnemyBase/{unit}/{gunField}");
            var shots = 0;
            gun.onFireEvent.AddListener(() => shots++);
            Play("wait 1", $"enter EnemyBase/{unit}/Zone Player", "wait 2.5");
            // Shots at entry and at 1 s and 2 s make three within the 2.5 s; each leaves one
            // StickyParticle on the player.
            Assert.Equal((true, 3), (gun.canFire, shots));
            Assert.Equal(3, Find<PlayerLife>("Player").GetComponentsInChildren<StickyParticle>().Length);
            // A positive dot product means the bullet moves from the gun toward the world origin.
            Assert.True(Vector3.Dot(Find<Rigidbody>("Bullet(Clone)").velocity, -gun.transform.position) > 0);
            Play("enter Bullet(Clone) Player");
            Assert.Equal(95, Find<PlayerLife>("Player").health);

            // Leaving the zone brings exactly one more shot, then firing stops.
            Play($"exit EnemyBase/{unit}/Zone Player", "wait 2");
            Assert.Equal((false, 4), (gun.canFire, shots));
        }

        // A vehicle fires every second at what enters its zone, and its blast lowers the health around it.
        [Theory]
        [InlineData("Tank", 60f, 20f)]
        [InlineData("MissileTruck", 90f, 80f)]
        [InlineData("Fighter", 50f, 0f)]
        [InlineData("Helicopter", 50f, 0f)]
        public void VehicleBlastsLowerTheHealthOfWhatEntersItsZone(string unit, float after1, float after2)
        {
            Scene.Build();
            var player = Find<PlayerLife>("Player");
            Play("wait 1", $"enter EnemyBase/{unit}/Zone Player", "wait 1.5");
            // Per-blast loss is the difference of the two figures: Tank 40, MissileTruck 10,
            // Fighter and Helicopter 50.
            Assert.Equal(after1, player.health);
            Play("wait 1");
            Assert.Equal(after2, player.health);
        }

        [Fact]
        public void SpawnInfoSpawnsItsFirstUnitsElitesFirstAndSendsThemToTheirLine()
        {
            var info = Host.Create<SoldierSpawnInfo>("Barrack");
            Set(info, "initSpawnCount", 3);
            Set(info, "eliteCount", 1);
            info.prefab = Add<NPCController>(Unit("Soldier", 0, 0, false)).gameObject;
            info.elitePrefab = Add<NPCController>(Unit("Elite", 0, 0, false)).gameObject;
            // The prefabs are deactivated so that they do not run as units themselves; only their
            // clones appear in the list.
            info.prefab.SetActive(false);
            info.elitePrefab.SetActive(false);
            info.spawnPoint.position = new Vector3(5, 0, 0);
            info.defendLine.position = new Vector3(5, 0, 10);
            Host.Step(0.02f);

            // With initSpawnCount 3 and eliteCount 1, the elite is spawned first and the other two
            // come from the regular prefab.
            Assert.Equal(new[] { "Elite(Clone)", "Soldier(Clone)", "Soldier(Clone)" }, info.list.Select(n => n.gameObject.name));
            Assert.All(info.list, n => Assert.Equal((info, new Vector3(5, 0, 10)), (n.spawnInfo, n.agent.destination)));
        }

        [Fact]
        public void NpcWalksItsPointsWithAHorsemanFollowingAndHitsKillBoth()
        {
            NPCController npc = null;
            HorsemanController rider = null;
            Host.LoadScene(() =>
            {
                npc = Add<NPCController>(Unit("Npc", 0, 0, false));
                var life = Unit("Horseman", 0, 0, true, 60);
                rider = life.gameObject.AddComponent<HorsemanController>();
                rider.agent = life.GetComponent<NavMeshAgent>();
                rider.target = npc.transform;
                // Fill runs after agent and target are set by hand.
                Host.Fill(rider);
            });
            var points = new[] { new GameObject("P1").transform, new GameObject("P2").transform };
            points[0].position = new Vector3(0, 0, 2);
            points[1].position = new Vector3(2, 0, 2);

            // The NPC walks P1 then P2; the horseman's target is the NPC, so it follows.
            npc.MoveToPoint(points.ToList(), true, NPCState.Attacking, false);
            Host.Step(3f);
            Assert.True(Vector3.Distance(points[1].position, npc.transform.position) <= 0.1f && !npc.IsRunning);
            Assert.Equal(npc.transform.position, rider.transform.position);
            // The horseman's power of 60 takes 100 down to 40 in one hit.
            npc.TakeDamage(rider.transform);
            Assert.Equal(40, npc.health);
            npc.TakeDamage(rider.transform);
            npc.TakeDamage(rider.transform);
            // A third hit reaches 0: the NPC is dead, its agent disabled and its Animator's Dead
            // flag set.
            Assert.Equal((0f, NPCState.Dead, false, true), (npc.health, npc.state, npc.agent.enabled, Get<Animator>(npc, "animator").GetBool("Dead")));
            var at = rider.transform.position;
            // Once the horseman is dead it must stay put even though the NPC it followed is moved.
            rider.GetComponent<ALife>().Hit(100);
            npc.transform.position = new Vector3(5, 0, 5);
            Host.Step(1f);
            Assert.Equal((at, true), (rider.transform.position, rider.animator.GetBool("Dead")));
        }

        // The town hall hit by an enemy collapses once: its health bar goes, its pieces fly, the player's side
        // falls and this run's earnings are added to the saved count. (Its growth at a level's end is in the reward
        // test.)
        [Fact]
        public void TownHallHitByAnEnemyCollapsesOnce()
        {
            // The count is seeded at 5 so the earnings added on collapse can be checked.
            Scene.Build();
            PlayerPrefConstant.IronGoldCount = 5;
            var falls = 0;
            Action fall = () => falls++;
            EventsController.OnPlayerTowerFallEvent += fall;
            Play("wait 1", "enter EnemyBase/Tank/Zone TownHall", "wait 4");
            EventsController.OnPlayerTowerFallEvent -= fall;
            var hall = Find<PlayerTownHall>("TownHall");
            Assert.Equal((0f, 1), (hall.health, falls));
            Assert.False(hall.healthBar.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(Host.Find("TownHall/brokenParts").activeSelf && Playing(hall, "fallParticle"));
            Assert.NotEqual(Vector3.zero, Find<Rigidbody>("TownHall/brokenParts/Piece").velocity);
            // Earnings are added once, on top of the 5 set before the battle.
            Assert.Equal(5 + PlayerPrefConstant.IgPerRun, PlayerPrefConstant.IronGoldCount);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TowerFallsAsACharacterOrDropsItsObstaclesAndABaseCreationResetsIt(bool withNpc)
        {
            PlayerTower tower = null;
            var obstacle = new GameObject("Obstacle");
            Host.LoadScene(() =>
            {
                var go = new GameObject("Tower", typeof(BoxCollider));
                Set(go.AddComponent<BaseController>(), "obstacles", new[] { obstacle });
                tower = Add<PlayerTower>(go.transform);
                if (withNpc)
                    Add<NPCController>(go.transform);
            });
            var fallen = 0;
            Action fall = () => fallen++;
            EventsController.OnTownTowerFallenEvent += fall;
            Host.Step(0.02f);

            tower.Hit(100);
            EventsController.OnTownTowerFallenEvent -= fall;
            // With an NPC the tower falls as a character: the event fires once, it is dead and its
            // collider is off. Without one it stays alive, keeps its collider, plays fallParticle
            // and its obstacles are deactivated.
            Assert.Equal((withNpc ? 1 : 0, withNpc, !withNpc), (fallen, tower.IsDead, tower.GetComponent<Collider>().enabled));
            Assert.Equal((!withNpc, withNpc), (Playing(tower, "fallParticle"), obstacle.activeSelf));
            // A base creation brings the tower back to full health in both cases.
            EventsController.RaiseBaseCreateEvent(3);
            Assert.Equal(100, tower.health);
        }

        [Fact]
        public void PlayerLifeFlashesTheVignetteOnEveryHit()
        {
            var life = Unit("Player", 0, 0, false).gameObject.AddComponent<PlayerLife>();
            var vignette = Get<CanvasGroup>(UIManager.Instance.visualFeedBack, "damageVignette");
            // Unit also creates the UI, so the vignette read above exists.
            life.Hit(10);
            Assert.True(vignette.alpha > 0.9f);
            Host.Step(1f);
            // Within a second the flash fades out completely, so the second hit's flash is new.
            Assert.Equal(0, vignette.alpha);
            life.Hit(10);
            Assert.True(vignette.alpha > 0.9f && life.health == 80);
        }

        [Fact]
        public void BaseTriggerRaisesTheTownHallAttackForItsAttackLayerOnly()
        {
            var trigger = Host.Create<TriggerBaseAttackEvent>("Base");
            Set(trigger, "attackLayer", BattleLand.Layer.Player);
            var attackers = new List<Transform>();
            Action<Transform> attacked = attackers.Add;
            EventsController.OnPlayerAttackTownhallEvent += attacked;
            var units = new[] { Unit("Player", 0, 0, false), Unit("Enemy", 0, 0, true) };
            // OnTriggerEnter is called through SendMessage with each unit's collider; only the
            // player-layer unit raises the event.
            foreach (var unit in units)
                trigger.SendMessage("OnTriggerEnter", unit.GetComponent<Collider>());
            EventsController.OnPlayerAttackTownhallEvent -= attacked;
            Assert.Equal(new[] { units[0].transform }, attackers);
        }
    }
}
