/*
 * Moves an enemy between random NavMesh destinations, pausing at each with a looping static clip,
 * and turns it toward the "Apache" object while "Standing_Firing_Up" plays. Start schedules
 * SelectFirstDest, which sets currentDest and getInDestSelection. Update then runs toward
 * currentDest, or on arrival clears the flag, stops, and schedules the next selection. playerDead,
 * or a missing "Apache", halts every instance.
 */
using System;

[Serializable]
public class EnemyFakeAI : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform[] AllDestinations;

    public UnityEngine.NavMeshAgent navAgent;

    public UnityEngine.Transform currentDest;

    public bool getInDestSelection;

    public UnityEngine.AnimationClip[] StaticAnimations;

    public UnityEngine.AnimationClip runAnim;

    public UnityEngine.GameObject myFlash;

    public PlayerProperties SPlayerProperties;

    public float speed;

    [NonSerialized]
    public static bool playerDead;
    
    [NonSerialized]
    public static bool waveComp;
    
    public virtual void Start()
    {
        waveComp = false;
        // currentDest stays unassigned until this delayed call runs.
        this.Invoke("SelectFirstDest", 0.2f);
    }
    
    public virtual void Update()
    {
        if (PlayerRotation.isPause)
        {
            this.animation.Stop();
            this.navAgent.Stop(true);
        }
        else
        {
            if (playerDead || !UnityEngine.GameObject.Find("Apache"))
            {
                this.navAgent.Stop(true);
                this.myFlash.SetActive(false);
                this.animation.Play("IDLE", UnityEngine.PlayMode.StopAll);
            }
            else
            {
                if (this.animation.IsPlaying("Standing_Firing_Up"))
                {
                    this.myFlash.SetActiveRecursively(true);
                    this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, UnityEngine.Quaternion.LookRotation(UnityEngine.GameObject.Find("Apache").transform.position - this.transform.position), UnityEngine.Time.deltaTime * 9);
                    // Zeroing pitch and roll keeps only the yaw from the slerp, so the enemy turns
                    // without tilting.
                    this.transform.eulerAngles = new UnityEngine.Vector3(0, this.transform.eulerAngles.y, 0);
                }
                else
                {
                    this.myFlash.SetActive(false);
                }

                // The flag makes this branch run once per destination; without it a new Invoke
                // would be queued every frame. At exactly 5 units with the flag cleared, neither
                // branch runs and the enemy holds still.
                if (!(UnityEngine.Vector3.Distance(this.transform.position, this.currentDest.position) >= 5) && this.getInDestSelection)
                {
                    this.getInDestSelection = false;
                    // Integer Range excludes the upper bound, so the next selection comes 3 to 9
                    // seconds later.
                    this.Invoke("SelectFirstDest", UnityEngine.Random.Range(3, 10));
                    int staticAnimIndex = UnityEngine.Random.Range(0, 2);
                    this.navAgent.Stop(true);
                    this.animation.Stop(this.runAnim.name);
                    // The index is 0 or 1, and the clip's layer is set to that same number.
                    this.animation[this.StaticAnimations[staticAnimIndex].name].layer = staticAnimIndex;
                    this.animation[this.StaticAnimations[staticAnimIndex].name].wrapMode = UnityEngine.WrapMode.Loop;
                    this.animation.Play(this.StaticAnimations[staticAnimIndex].name, UnityEngine.PlayMode.StopAll);
                    print("inside target selection");
                }
                else
                {
                    if (!(UnityEngine.Vector3.Distance(this.transform.position, this.currentDest.position) <= 5))
                    {
                        this.navAgent.Resume();
                        this.navAgent.destination = this.currentDest.position;
                        print("running animation rok dy");
                        this.animation.Play(this.runAnim.name, UnityEngine.PlayMode.StopAll);
                    }
                }
            }
        }
    }
    
    public virtual void SelectFirstDest()
    {
        // Integer Range yields indices 0 to 7, so AllDestinations needs at least eight entries.
        this.currentDest = this.AllDestinations[UnityEngine.Random.Range(0, 8)];
        print("CurrentDest: " + this.currentDest);
        this.getInDestSelection = true;
    }
    
    public virtual void Main()
    {
    }
}
