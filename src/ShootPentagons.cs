/*
 * Runs one level of a shooting game in which a hippo turns toward the pointer and fires bullets at
 * pentagons. Pentagons showing child 0 are the good targets. Start counts them and listens for
 * bullet hits on pentagons showing child 0 or 1. A hit, or a fall reported by PentagonController,
 * calls RemoveGoodPentagons. When the count reaches zero the level stops, plays its good effect
 * and raises LevelDone(1) once that effect finishes, while sounds go out as DoSound codes 0, 1 and
 * 2.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;

public class ShootPentagons : MonoBehaviour
{

    public float bulletVelocity = 500f;
    public float bulletCooldown = 0.3f;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner poofEffectPrefab;
    public GameObject bulletPrefab;
    public Transform hipoTransform;
    public ObjectSequence hipoHead;
    public ObjectSequence[] pentagons;
    public Transform bulletLaunchPoint;
    public Transform bulletLaunchTarget;
    public bool canClick = false;
    [HideInInspector]
    public int goodPentagons = 0;
    private float bulletCooldownContor;
    private Vector3 mousePos; 
    private bool isEndLevel = false;

    public event UnityAction<int> LevelDone;
    public event UnityAction<int> DoSound;


    // Use this for initialization
    void Start()
    {
        foreach (ObjectSequence p in pentagons)
        {
            // Children 0 and 1 can be shot, but only child 0 counts as good; pentagons showing
            // other children get no hit listener.
            if (p.CurrentChildIndex < 2)
            {
                if (p.CurrentChildIndex == 0)
                {
                    goodPentagons++;
                }
                //add collison
                p.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += PentagonColliderEntered;
            }

        }

        canClick = true;
    }

    private void PentagonColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "bullet")
        {
            // Unsubscribing first means a second bullet overlapping the same pentagon counts
            // nothing.
            eventTarget.ColliderEntered -= PentagonColliderEntered;

            if(eventTarget.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
            {
                RemoveGoodPentagons();
            }

            if (DoSound != null) DoSound(0);
            Instantiate(poofEffectPrefab, eventTarget.transform.position, Quaternion.identity);
            Destroy(eventTarget.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isEndLevel) return;
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;

        // The hippo aims only while the pointer is right of x = -5.
        if(mousePos.x > -5)
           hipoTransform.LookAt2D(mousePos);
        

        if (canClick)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                // Firing closes canClick and starts the cooldown that the else branch counts down:
                // 0.3 s at 60 fps takes about 18 frames.
                canClick = false;
                bulletCooldownContor = bulletCooldown;

                // Instantiate bullet
                if (DoSound != null) DoSound(2);
                GameObject bullet = Instantiate(bulletPrefab, bulletLaunchPoint.position, Quaternion.identity);
                // Parenting bullets to the level removes them when the level manager destroys it.
                bullet.transform.parent = this.transform;
                Geom.launchObj(bullet, bullet.transform.position, bulletLaunchTarget.position, bulletVelocity);
            }
        }
        else
        {
            if (bulletCooldownContor > 0)
            {
                bulletCooldownContor -= Time.deltaTime;
                if (bulletCooldownContor <= 0)
                {
                    canClick = true;
                }
            }

        }
    }

    public void RemoveGoodPentagons()
    {
        if (isEndLevel) return;
        goodPentagons--;
        // Falling pentagons of any kind count down too; isEndLevel stops further shooting and
        // counting, so the level ends once.
        if (goodPentagons <= 0)
        {
            isEndLevel = true;
            hipoHead.setCurrentChildIndex(1);
            if (DoSound != null) DoSound(1);
            // LevelDone is raised from the effect's finish, not here, so the level changes only
            // after the effect has played.
            Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("CHANGE LEVEL");
        if (LevelDone != null) LevelDone(1);
    }
}
