using System;
using UnityEngine;
using UnityEngine.AI;
using _Project.Scripts.UI;

// The player's hero in battle. Its events are the EventsController ones (revive, town hall attack,
// town hall fall). Runs before AIManager, which subscribes in OnEnable.
[DefaultExecutionOrder(-3)]
public class PlayerHero : MonoBehaviour
{
    public static PlayerHero Instance;

    public Animator _animator;
    public AttackPoint attackPoint;

    [SerializeField] private SkinSelector skinSelector;
    [SerializeField] private ParticleSystem transitionParticle;

    private ALife life;
    private NavMeshAgent agent;

    public event Action OnRevive
    {
        add { EventsController.OnPlayerReviveEvent += value; }
        remove { EventsController.OnPlayerReviveEvent -= value; }
    }

    public event Action<Transform> OnTownHallAttack
    {
        add { EventsController.OnPlayerAttackTownhallEvent += value; }
        remove { EventsController.OnPlayerAttackTownhallEvent -= value; }
    }

    public event Action OnTownhallFall
    {
        add { EventsController.OnPlayerTowerFallEvent += value; }
        remove { EventsController.OnPlayerTowerFallEvent -= value; }
    }

    private void Awake()
    {
        Instance = this;
        life = GetComponent<ALife>();
        agent = GetComponent<NavMeshAgent>();
    }

    // Hit by an enemy: the damage is the enemy's attack power.
    public void GetHiti(Transform enemy)
    {
        ALife enemyLife = enemy.GetComponent<ALife>();
        if (life == null || enemyLife == null)
            return;
        life.Hit(enemyLife.Attributes.AttackPower);
        _animator.SetTrigger("Hit");
    }

    // Sends the hero along its route: to the first attack point, or without one to the exit.
    public void GetPathPoint(AttackPoint[] attackPoints, Transform[] defendSpawnPoints, Transform exitPoint)
    {
        if (agent == null || !agent.isActiveAndEnabled)
            return;
        if (attackPoints != null)
        {
            foreach (AttackPoint point in attackPoints)
            {
                if (point != null)
                {
                    agent.SetDestination(point.transform.position);
                    return;
                }
            }
        }
        if (exitPoint != null)
            agent.SetDestination(exitPoint.position);
    }

    // Puts on the stored hero skin, with the transition effect when asked.
    public void ChangeHeroWithTransition(bool withTransition)
    {
        skinSelector.ChangeSkin(PlayerPrefs.GetInt(SkinSelectPopup.HeroSkin, 0));
        if (withTransition)
        {
            transitionParticle.Play();
        }
    }
}
