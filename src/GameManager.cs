using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static GameState currentGameState = GameState.Idle;

    public List<EnemyBase> enemyBases = new List<EnemyBase>();

    public bool firstRound;
    public bool gotoLevel;

    public GameInfo Info = new GameInfo();

    public bool IsGameBreak { get; private set; }

    private void Awake()
    {
        Instance = this;
        // A new player's first level is the first round, the one the tutorial runs in.
        firstRound = PPController.GetItem(PPKeys.LevelNo) == 0;
    }

    private void OnEnable()
    {
        EventsController.OnTownHallLevelUpEvent += CountBaseUpgrade;
        EventsController.OnMinerLevelUpEvent += CountBaseUpgrade;
        EventsController.OnDamageLevelUpEvent += CountBaseUpgrade;
        EventsController.OnArmorLevelUpEvent += CountBaseUpgrade;
        EventsController.OnWatchTowerLevelUpEvent += CountWatchTowerUpgrade;
    }

    private void OnDisable()
    {
        EventsController.OnTownHallLevelUpEvent -= CountBaseUpgrade;
        EventsController.OnMinerLevelUpEvent -= CountBaseUpgrade;
        EventsController.OnDamageLevelUpEvent -= CountBaseUpgrade;
        EventsController.OnArmorLevelUpEvent -= CountBaseUpgrade;
        EventsController.OnWatchTowerLevelUpEvent -= CountWatchTowerUpgrade;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    private void CountBaseUpgrade()
    {
        Info.baseUpgradeCount++;
    }

    private void CountWatchTowerUpgrade(BaseType baseType)
    {
        Info.baseUpgradeCount++;
    }

    // Nearest rock (AIController) to this manager within range; null when none is in range.
    public AIController FindSuitableRock(int range, out Vector3 target)
    {
        AIController best = null;
        float bestDistance = range;
        target = Vector3.zero;

        foreach (var rock in FindObjectsByType<AIController>(FindObjectsSortMode.None))
        {
            float distance = Vector3.Distance(transform.position, rock.transform.position);
            if (distance > bestDistance)
                continue;

            bestDistance = distance;
            best = rock;
            target = rock.transform.position;
        }

        return best;
    }

    // Music on/off is the ToggleType key that ToggleButton writes.
    public bool GetMusicStatus()
    {
        return PlayerPrefs.GetInt(ToggleType.IsMusic.ToString()) != 0;
    }

    public void OnGameBreak()
    {
        IsGameBreak = true;
    }

    public void OnGameReady()
    {
        IsGameBreak = false;
    }

    // What the attacks (IAttack.gm) call: projectile parent, targets and area damage.
    public GameObject projectileFolder;

    // Enemies attack the player's side; every other side attacks the enemies.
    public string GetTankTargetTag(string tag)
    {
        if (tag == BattleLand.Tag.Enemy || tag == BattleLand.Tag.EnemyBase)
            return BattleLand.Tag.Player;
        return BattleLand.Tag.Enemy;
    }

    // A point on the body (position + Center) of a random living unit tagged tag and not
    // ignoreTag; zero when there is none.
    public Vector3 RandomPositionOnUnitCorpus(string tag, string ignoreTag)
    {
        var units = new List<ALife>();
        foreach (var unit in FindObjectsByType<ALife>(FindObjectsSortMode.None))
        {
            if (unit.CompareTag(tag) && !unit.CompareTag(ignoreTag) && unit.WState != LifeState.DEAD)
                units.Add(unit);
        }
        if (units.Count == 0)
            return Vector3.zero;
        var chosen = units[Random.Range(0, units.Count)];
        return chosen.transform.position + chosen.Center;
    }

    // Area damage around pos (around ps when usePos is off). Every living ALife in radius but the
    // source and ignore takes the source's attack power plus bonusDamage, shared among the hits
    // when splitDamage is on; the source's own team is spared unless hitOwnTeam. maxHits 0 means
    // no limit (nearest first); playEffect plays ps at the centre; mapTarget None hits every
    // unit. hits gives how many were hit.
    public void aoeDamage(ParticleSystem ps, Vector3 pos, float radius, out int hits, bool hitOwnTeam, ALife ignore, GameObject source, float bonusDamage, bool usePos, bool splitDamage, int maxHits, bool playEffect, EnumType.ThreeTiersMapTarget mapTarget)
    {
        Vector3 center = usePos || ps == null ? pos : ps.transform.position;
        ALife attacker = source != null ? source.GetComponentInParent<ALife>() : null;

        var targets = new List<ALife>();
        foreach (var life in LivesInRange(center, radius))
        {
            if (life == attacker || life == ignore)
                continue;
            if (!hitOwnTeam && attacker != null && life.team == attacker.team)
                continue;
            targets.Add(life);
        }
        if (maxHits > 0 && targets.Count > maxHits)
            targets.RemoveRange(maxHits, targets.Count - maxHits);

        if (playEffect && ps != null)
        {
            ps.transform.position = center;
            ps.gameObject.SetActive(true);
            ps.Play();
        }

        hits = targets.Count;
        float damage = (attacker != null ? attacker.Attributes.AttackPower : 0f) + bonusDamage;
        if (splitDamage && hits > 0)
            damage /= hits;
        foreach (var life in targets)
            life.Hit(damage);
    }

    // Damages the living units tagged tag (a leading '/' is dropped) within radius of pos:
    // damage at the centre falling off to minDamage at the edge, nearest first, at most maxHits
    // units (0: no limit).
    public void DoDamage(Vector3 pos, string tag, int damage, int radius, int maxHits, int minDamage)
    {
        string targetTag = tag.TrimStart('/');
        int hits = 0;
        foreach (var life in LivesInRange(pos, radius))
        {
            if (!life.CompareTag(targetTag))
                continue;
            if (maxHits > 0 && hits >= maxHits)
                break;
            float falloff = radius > 0 ? Vector3.Distance(pos, life.transform.position) / radius : 0f;
            life.Hit(Mathf.Lerp(damage, minDamage, falloff));
            hits++;
        }
    }

    // Living ALife units with a collider within radius of pos, nearest first.
    private List<ALife> LivesInRange(Vector3 pos, float radius)
    {
        var lives = new List<ALife>();
        foreach (var collider in Physics.OverlapSphere(pos, radius, ~0))
        {
            var life = collider.GetComponentInParent<ALife>();
            if (life != null && life.WState != LifeState.DEAD && !lives.Contains(life))
                lives.Add(life);
        }
        lives.Sort((a, b) => Vector3.Distance(pos, a.transform.position).CompareTo(Vector3.Distance(pos, b.transform.position)));
        return lives;
    }
}
