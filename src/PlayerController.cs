/*
 * Drives one player character each frame: it reads that player's own prefixed input, moves and
 * turns the rigidbody in isometric space, switches between sneaking and running stances, picks up
 * and drops items into the hand, and plays footstep audio while running. Update runs these steps
 * in a fixed order and skips movement while in the interact state. After Die it stops all
 * processing. ProcessAction is virtual so subclasses can replace the fence-cutting action.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum State
    {
        IDLE,
        RUN,
        INTERACT_WITH_ITEMS,
        DEAD
    };

    public State playerState;

    //Component Variables
    Animator anim;
    AudioSource audioSrc;

    //Distractions
    public FenceCut m_FenceTarget;
    public Transform m_Item;
    public Transform m_ItemTarget;

    //Axis name
    private string m_Vertical = "_Vertical";
    private string m_Horizontal = "_Horizontal";
    private string m_Fire1 = "_Fire1";
    private string m_Fire2 = "_Fire2";
    private string m_Sneak = "_Sneak";

    public string m_Player = "P1";

    //Input variables
    public Vector3 m_Direction;
    public bool m_Button1;
    public bool m_Button2;
    public bool m_isSneaking;

    //Const Variables
    public float m_Speed = 2f;
    public float m_RotationSpeed = 8f;

    // Use this for initialization
    void Start ()
    {
        // Prefixing with m_Player turns "_Vertical" into "P1_Vertical", so each instance reads its
        // own Input Manager axes; this must run before the first CalcInputs.
        SetPlayerInput(ref m_Vertical);
        SetPlayerInput(ref m_Horizontal);
        SetPlayerInput(ref m_Fire1);
        SetPlayerInput(ref m_Fire2);
        SetPlayerInput(ref m_Sneak);
        anim = GetComponentInChildren<Animator>();
        audioSrc = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // A dead player reads no input and keeps the zero velocity set in Die.
        if (playerState == State.DEAD)
        {
            return;
        }
        CalcInputs();
        if (playerState != State.INTERACT_WITH_ITEMS)
        {
            ProcessMovement();
        }
        ProcessSneaking();
        ProcessPick();
        ProcessAction();
        ProcessAudio();
    }

    void ProcessMovement()
    {
        // Clamping keeps diagonal input from being faster: (1,0,1) has length 1.41 and is scaled
        // to length 1 before multiplying by speed.
        Vector3 newVelocity = Vector3.ClampMagnitude(m_Direction, 1.0f) * m_Speed;
        // Rotating by -225 degrees about Y maps the stick axes onto the ground directions of the
        // isometric view.
        newVelocity = Quaternion.Euler(0, -225, 0) * newVelocity;
        //isometric
        GetComponent<Rigidbody>().velocity = newVelocity;

        //Rotacion al movimiento
        Vector3 newRotation = Vector3.RotateTowards(transform.forward, transform.position + newVelocity - transform.position, Time.deltaTime * m_RotationSpeed, 0.0f);
        // The facing turns at most deltaTime times m_RotationSpeed radians per frame toward the
        // direction of travel.
        transform.rotation = Quaternion.LookRotation(newRotation);


        // A squared magnitude of 0.1, about 0.32 on one axis, separates running from idle;
        // ProcessAudio reads the state set here.
        if (m_Direction.sqrMagnitude > 0.1f)
        {
            anim.SetBool("Running", true);
            playerState = State.RUN;
        }
        else
        {
            anim.SetBool("Running", false);
            playerState = State.IDLE;
        }
    }

    protected virtual void ProcessAction()
    {
        // Cutting needs both a fence target and a held item.
        if (m_Button2 && m_FenceTarget != null && m_Item != null)
        {
            m_FenceTarget.CutFence();
            // Drop clears m_Item, so keep a reference first. The collider is disabled after Drop
            // re-enables it, and the target it set at pick-up is cleared (a disabled collider
            // sends no exit), which leaves the used item unpickable.
            var item = m_Item;
            Drop(m_Item);
            item.GetComponent<BoxCollider>().enabled = false;
            m_ItemTarget = null;
        }
    }
    
    void ProcessPick()
    {
        //Pick objects
        if(m_Button1)
        {
            //Si esta sobre un objeto y no estoy cogiendo nada
            if (m_ItemTarget != null && m_ItemTarget != m_Item)
            {
                //si estoy cogiendo algo lo suelto
                if (m_Item != null)
                {
                    Drop(m_Item);
                }
                // Picking a different item first drops the held one, so m_Item holds at most one
                // item.
                Pick(m_ItemTarget);
            }
            //Si estoy cogiendo algo lo suelto
            else if(m_Item != null)
            {
                // Pressing pick with no other target in range drops what is held.
                Drop(m_Item);
            }
        }
    }

    void ProcessSneaking()
    {
        if(m_isSneaking)
        {
            SetSneakingStance();
        }
        else
        {
            SetRunningStance();
        }
    }

    void CalcInputs()
    {
        //Inputs
        m_Direction.x = Input.GetAxis(m_Horizontal);
        m_Direction.z = Input.GetAxis(m_Vertical);

        // GetButtonDown is true only on the press frame, so each press picks, drops or acts once;
        // sneak uses GetButton and lasts while held.
        m_Button1 = Input.GetButtonDown(m_Fire1);
        m_Button2 = Input.GetButtonDown(m_Fire2);
        m_isSneaking = Input.GetButton(m_Sneak);
    }

    //Input setter with player prefix
    void SetPlayerInput(ref string keyName)
    {
        keyName = m_Player + keyName;
    }

    //Action Methods
    //PICK
    void Pick(Transform target)
    {
        // Parenting to the Hand child makes the item follow the hand animation, placed just ahead
        // of it.
        target.SetParent(GetComponentInChildren<Hand>().transform);
        target.localPosition = new Vector3(0, 0, 0.099f);
        target.localEulerAngles = Vector3.zero;
        // The collider is off while carried so the held item neither blocks nor triggers.
        target.GetComponent<BoxCollider>().enabled = false;
        m_Item = target;
        playerState = State.INTERACT_WITH_ITEMS;
        // Movement is skipped in the interact state, so the velocity is zeroed here or the
        // rigidbody would keep sliding.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        anim.SetTrigger("Pick Up");
    }

    void Drop(Transform item)
    {
        item.SetParent(null);
        m_Item.GetComponent<Item>().Drop();
        m_Item.GetComponent<BoxCollider>().enabled = true;
        m_Item.transform.localEulerAngles = Vector3.zero;
        // The item lands one forward unit ahead of the player at height -1.
        m_Item.transform.position = new Vector3(m_Item.transform.position.x, -1.0f, m_Item.transform.position.z) + transform.forward;
        m_Item = null;
        playerState = State.INTERACT_WITH_ITEMS;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        anim.SetTrigger("Put Down");
    }


    /* Death */
    public void Die()
    {

        playerState = State.DEAD;
        anim.SetTrigger("Dying");
        if(audioSrc.isPlaying)
        {
            audioSrc.Pause();
        }
        // Raising the static flag makes Fader dim the screen and show its restart button.
        Fader.m_Restart = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }


    /* Sneaking */
    public void SetSneakingStance()
    {
        // Sneaking moves at half running speed; height 1.5 centred at -0.25 keeps the capsule
        // bottom at -1, the same as the 2-high capsule centred at 0.
        m_Speed = 1.5f;
        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, -0.25f, 0f);
        capsule.height = 1.5f;
        anim.SetFloat("Sneaking", 1.0f);
    }

    public void SetRunningStance()
    {
        // ProcessSneaking applies one of the two stances every frame, so m_Speed is always 1.5 or
        // 3 while alive.
        m_Speed = 3.0f;
        CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 0f, 0f);
        capsule.height = 2f;
        anim.SetFloat("Sneaking", 0.0f);
    }


    /* Audio */
    void ProcessAudio()
    {
        // Footsteps play only while running and pause when idle; in the interact state the audio
        // is left as it was.
        if(playerState == State.RUN)
        {
            if(!audioSrc.isPlaying)
            {
                audioSrc.Play();
            }
        }
        else if(playerState == State.IDLE)
        {
            if(audioSrc.isPlaying)
            {
                audioSrc.Pause();
            }
        }
    }
}
