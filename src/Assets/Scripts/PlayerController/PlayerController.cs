/*
 * Runs a networked third-person player on its owning client. Each physics step it reads joystick
 * or keyboard input, moves and turns a CharacterController relative to the main camera's yaw,
 * swaps between a normal and an aim Cinemachine camera, and drives animator parameters. Remote
 * copies return early from Start and FixedUpdate; weapon visibility reaches them through a server
 * Command that fans out a ClientRpc. FixedUpdate calls checkFront, wallClimb, updateGunUI, shoot
 * and move in that order, so the sensed wall and climb state are current before movement. Two
 * weapon slots are chosen by curSlotNumber, ammo is read from lootList, and slot swaps pair the
 * _changeSlot coroutine with changeWeapon.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : NetworkBehaviour
{
    /// <summary>
    /// Set on the server by CmdUpdateName and replicated to every client's copy of this player.
    /// </summary>
    [Header("Network")]
    [SyncVar] 
    public string p_name;
    
    /// <summary>
    /// Found in the scene by Start when left unassigned; move reads it only when both keyboard axes
    /// are exactly zero.
    /// </summary>
    public joystick movementJoystick;
    
    [Header("Movement")]
    public float speed = 6.0f;
    public float jumpSpeed = 10.0f;
    /// <summary>
    /// SmoothDampAngle smoothing time; idle and airborne turns use five times this value, so
    /// turning toward the camera is slower there than while moving.
    /// </summary>
    public float turnSmoothTime = 0.1f;
    /// <summary>
    /// Applied whenever move's moveState is true: aiming, shooting, reloading, changing gun,
    /// crouched or picking loot. With speed 6 this halves full-stick travel to 3 units per second.
    /// </summary>
    public float aimingSpeedMultiplier = 0.5f;
    public CharacterController controller;
    public Transform cam;
    public CinemachineFreeLook cineCam;
    public CinemachineFreeLook aimCam;
    public Transform normalCamFollow;
    public Transform aimCamFollow;
    public Transform rootMotionCamFollow;
    /// <summary>
    /// Set by jump and cleared by move on its next step even when airborne, so a press in mid-air
    /// is dropped rather than queued.
    /// </summary>
    public bool jumped = false;
    /// <summary>
    /// SmoothDampAngle state shared by the moving, idle and airborne turning branches of move.
    /// </summary>
    private float turnSmoothVelocity;
    public GameObject blobShadow;
    /// <summary>
    /// In this class only its y is written: gravity lowers it while airborne and a jump sets it.
    /// The first controller.Move in move applies it.
    /// </summary>
    [HideInInspector] public Vector3 moveDirection;
    /// <summary>
    /// Horizontal displacement for one step, already scaled by deltaTime; applied by the last
    /// controller.Move in move.
    /// </summary>
    public Vector3 movingVector;
    /// <summary>
    /// Added to both camera follow targets' default local positions while crouched.
    /// </summary>
    public Vector3 crouchCamOffset;

    [Header("Shooting")]
    public bool aiming;
    public bool shooting;
    public Transform aimSpine;

    [Header("Weapons")]
    public weapon[] weapons;
    /// <summary>
    /// 0 means empty hands, 1 selects slot1 and 2 selects slot2; shoot and updateActiveGun reset it
    /// to 0 when the chosen slot is null.
    /// </summary>
    public int curSlotNumber = 0;
    /// <summary>
    /// Slots point at elements of weapons, matched by GunData in findWeaponObject.
    /// </summary>
    public weapon slot1;
    public weapon slot2;
    public crosshair m_crosshair;
    public Transform weaponSlot1Position;
    public Transform weaponSlot2Position;

    [Header("Loots")]
    public Inventory inventory;
    public List<lootsListItem> lootList = new List<lootsListItem>();
    public float maxDist = 2f;
    
    [Header("Weapon UI")]
    public Image weapon1Img;
    public Image weapon2Img;
    
    [Header("Special Positions")]
    public float wallClimbAnimationTime = 0.7f;
    public Vector2 wallClimbPositionDiffer = new Vector2(1, 2);
    /// <summary>
    /// Vertical offset added when snapping the player against a wall and again when placing it at
    /// the end of the climb.
    /// </summary>
    public float heightDiffer = 0.2f;
    /// <summary>
    /// Resampled from hips every step of a climb until the finish threshold, so the end position
    /// follows where the animation carried the body.
    /// </summary>
    private Vector3 lastHipsPos = Vector3.zero;

    [Header("Animations")]
    public AvatarMask legsMask;
    public Animator anim;
    public AnimatorOverrideController emptyHand;
    public AnimatorOverrideController rifle;
    
    [Header("Front Sensor")]
    public Transform sensingObject;
    
    [Header("SFX")]
    public AudioClip[] footsteps;
    public Transform hips;

    [Header("Monitor")] 
    public Vector3 eulerAngles;
    public bool reloading;
    /// <summary>
    /// Re-read from animator layer 0 at the end of each wallClimb, so it turns true one step after
    /// move starts the WallClimb crossfade.
    /// </summary>
    private bool climbingWall;
    /// <summary>
    /// Keeps the end-of-climb teleport to one run per climb.
    /// </summary>
    private bool wallClimbFinished;
    private ControlCanvas controlCanvas;
    private bool pickingLoot;

    // Start is called before the first frame update
    public void Start()
    {
        // Remote copies disable the child interactor and skip setup, so the canvas, cameras,
        // crosshair and inventory stay unset on them; FixedUpdate also returns early for them.
        if (!isLocalPlayer)
        {
            GetComponentInChildren<playerInteractorer>().enabled = false;
            return;
        }

        controlCanvas = FindObjectOfType<ControlCanvas>();
        CmdUpdateName();
        
        // Defaults are captured before any crouch offset, so FixedUpdate can restore them by plain
        // assignment each step.
        normalTargetDef = normalCamFollow.localPosition;
        aimTargetDef = aimCamFollow.localPosition;
        
        Application.targetFrameRate = 30;
        if (movementJoystick == null)
        {
            movementJoystick = FindObjectOfType<joystick>();
        }

        // Movement and facing are computed relative to this camera's yaw.
        cam = Camera.main.transform;
        if (cineCam == null)
        {
            // Cameras are looked up by object name only when unassigned, and only then get their
            // Follow and LookAt targets.
            cineCam = GameObject.Find("playerNormalCamera").GetComponent<CinemachineFreeLook>();
            cineCam.Follow = normalCamFollow;
            cineCam.LookAt = normalCamFollow;
        }

        if (aimCam == null)
        {
            aimCam = GameObject.Find("playerAimCamera").GetComponent<CinemachineFreeLook>();
            aimCam.Follow = aimCamFollow;
            aimCam.LookAt = aimCamFollow;
        }

        weapon1Img = controlCanvas.weapon1Img;
        weapon2Img = controlCanvas.weapon2Img;

        m_crosshair = FindObjectOfType<crosshair>();

        // Starts empty-handed; updateActiveGun then applies curSlotNumber, which is 0 unless set
        // in the inspector, and toggles the gun controls to match.
        anim.runtimeAnimatorController = emptyHand;
        updateActiveGun();
        inventory = controlCanvas.inventory;
        // A fresh empty list gives every local player an empty inventory at spawn.
        lootList = new List<lootsListItem>();
        inventory.updateInventory(lootList);
    }

    /// <summary>
    /// Runs on the server, naming the player by the server's connection count at that moment; with
    /// three connections open it becomes "Player 3".
    /// </summary>
    [Command]
    void CmdUpdateName()
    {
        p_name = "Player " + NetworkServer.connections.Count;
    }
    
    private Vector3 normalTargetDef;
    private Vector3 aimTargetDef;

    /// <summary>
    /// Flipped by toggleCrouch and cleared by jump; FixedUpdate pushes it to the animator and the
    /// camera offsets.
    /// </summary>
    bool crouched;
    void FixedUpdate()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        
        // rtt is in seconds; 0.0456 becomes 45.6 and formats with "n0" as "46 ms".
        controlCanvas.debugTxt.text = (NetworkTime.rtt*1000).ToString("n0") + " ms";

        eulerAngles = transform.eulerAngles;
        // True while animator layer 1 plays Pickup; it slows movement and blocks firing.
        pickingLoot = anim.GetCurrentAnimatorStateInfo(1).IsName("Pickup");
        
        anim.SetBool("crouch", crouched);
        // Cleared each step; shoot sets it back only when a round is fired.
        m_crosshair.firing = false;
        // direction still holds the input move read on the previous step.
        m_crosshair.walking = direction.magnitude >= 0.1f;
        m_crosshair.visible = aiming;

        if (crouched)
        {
            normalCamFollow.localPosition = normalTargetDef + crouchCamOffset;
            aimCamFollow.localPosition = aimTargetDef + crouchCamOffset;
        }
        else
        {
            normalCamFollow.localPosition = normalTargetDef;
            aimCamFollow.localPosition = aimTargetDef;
        }

        checkFront();
        wallClimb();
        updateGunUI();
        shoot();
        // During a climb the controller is disabled and the animation carries the body, so move is
        // skipped.
        if (!climbingWall)
        {
            move();
        }


        if (aiming)
        {
            // The aim camera copies the normal camera's axis state each step, so toggling aim
            // keeps the same view direction.
            aimCam.m_XAxis = cineCam.m_XAxis;
            aimCam.m_YAxis = cineCam.m_YAxis;
            anim.SetFloat("aimCamY", aimCam.m_YAxis.Value);

            // Lerp with 0.5 halves the gap to 1 each step (0, 0.5, 0.75, ...); after about two
            // dozen steps float rounding makes it exactly 1, which shoot requires before firing.
            anim.SetLayerWeight(1, Mathf.Lerp(anim.GetLayerWeight(1), 1, 0.5f));
        }
        else if(anim.GetCurrentAnimatorStateInfo(1).IsName("shoot") || reloading || changingGun || pickingLoot)
        {
            anim.SetLayerWeight(1, Mathf.Lerp(anim.GetLayerWeight(1), 1, 0.5f));
        }
        else
        {
            // With nothing using layer 1 its weight drops to 0 at once instead of easing out.
            anim.SetLayerWeight(1, 0);
        }
    }

    public void move()
    {
        // Vertical motion is applied here and horizontal motion by the Move at the end, so gravity
        // acts even when the method returns early.
        controller.Move(moveDirection * Time.deltaTime);
        if (!controller.isGrounded)
        {
            // Gravity of 9.8 units per second squared builds up while airborne, and leaving the
            // ground always ends aiming.
            moveDirection.y -= 9.8f * Time.deltaTime;
            aimToggle(false);
        }

        if (Input.GetKey(KeyCode.Space) || jumped)
        {
            if (controller.isGrounded)
            {
                // With a Wall-tagged object in front, the controller is disabled and the player
                // snapped beside the wall to play the climb; otherwise y is replaced by jumpSpeed
                // for a normal jump.
                moveDirection.y = -1f;
                if (sensingObject != null && sensingObject.tag == "Wall")
                {
                    controller.enabled = false;
                    anim.CrossFadeInFixedTime("WallClimb", 0.1f);
                    cineCam.LookAt = rootMotionCamFollow;
                    cineCam.Follow = rootMotionCamFollow;
                    transform.position = PlayerControllerHelper.playerPositionNearWall(sensingObject, transform.position, 0.2f) +
                                         new Vector3(0, heightDiffer);
                    transform.eulerAngles = PlayerControllerHelper.getWallRotation(sensingObject, transform.position);
                }
                else
                {
                    moveDirection.y = jumpSpeed;
                }
            }

            jumped = false;
        }

        // Any of these states switches to the reduced speed and, below, the animator's slow
        // movement branch.
        var moveState = aiming;
        if (shooting || reloading || changingGun || crouched || pickingLoot)
        {
            moveState = true;
        }

        if (controller.isGrounded)
        {
            // While landing plays, the method returns before the horizontal Move, so the player
            // stands still and direction keeps its last value.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("fallToLand"))
            {
                return;
            }

            float horizontal = 0, vertical = 0;
            //joystick controller
            if (Input.GetAxis("Horizontal") == 0f && Input.GetAxis("Vertical") == 0f)
            {
                horizontal = movementJoystick.input.x;
                vertical = movementJoystick.input.y;
            }
            else//keyboard  controller
            {
                horizontal = Input.GetAxis("Horizontal");
                vertical = Input.GetAxis("Vertical");
            }
            
            direction = new Vector3(horizontal, 0f, vertical);

            // When not aiming the body turns to face its path, so the animator always gets
            // straight-ahead blend values; aiming sends raw axes for strafing.
            if (aiming)
            {
                anim.SetFloat("Horizontal", horizontal);
                anim.SetFloat("Vertical", vertical);
            }
            else
            {
                anim.SetFloat("Horizontal", 0);
                anim.SetFloat("Vertical", 1);
            }
            
            // Inputs shorter than 0.1 count as no input.
            if (direction.magnitude >= 0.1f)
            {
                // Atan2(x, z) measures from forward, so input (1, 0) gives 90 degrees, and with
                // the camera at yaw 30 the heading becomes 120.
                float targetAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg + cam.eulerAngles.y;
                float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity,
                    turnSmoothTime);

                if (aiming)
                {
                    // Aiming faces the camera yaw at once while moveDir still uses targetAngle, so
                    // the player strafes.
                    angle = cam.eulerAngles.y;
                }

                transform.rotation = Quaternion.Euler(0f, angle, 0f);
                Vector3 moveDir = Quaternion.Euler(0f, targetAngle, 0f) * Vector3.forward;
                // Magnitudes below 0.3 are raised to 0.3. Full stick with a 0.02 s step gives 1 *
                // 6 * 0.02 = 0.12 per step, or 0.06 when moveState is true.
                movingVector = (moveDir.normalized *
                                (direction.magnitude < 0.3f ? 0.3f : direction.magnitude) *
                                speed *
                                (moveState ? aimingSpeedMultiplier : 1f))
                               * Time.deltaTime;

                anim.SetBool("moving", true);
                // The horizontal step length is scaled by 10, so 0.12 becomes a movingSpeed of
                // 1.2.
                anim.SetFloat("movingSpeed", new Vector3(movingVector.x, 0, movingVector.z).magnitude * 10);
            }
            else
            {
                if (!climbingWall)
                {
                    // Idle on the ground, the body eases toward the camera yaw at the slower
                    // smoothing rate.
                    var targetAngle = cam.eulerAngles.y;
                    float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle,
                        ref turnSmoothVelocity, turnSmoothTime * 5);
                    var eulerAnglesBefore = transform.eulerAngles;
                    if (aiming)
                    {
                        angle = cam.eulerAngles.y;
                    }

                    transform.rotation = Quaternion.Euler(0f, angle, 0f);

                    movingVector = Vector3.zero;

                    anim.SetBool("moving", false);

                    // Lerp with t = 1 returns its target, so this is just the yaw change of this
                    // step clamped to plus or minus 0.9.
                    anim.SetFloat("rotatingSpeed",
                        Mathf.Lerp(anim.GetFloat("rotatingSpeed"),
                            Mathf.Clamp(transform.eulerAngles.y - eulerAnglesBefore.y, -0.9f, 0.9f), 1));
                }
            }

            anim.SetBool("jumping", false);
        }
        else
        {
            // In the air only the facing changes; movingVector keeps its last value, so the final
            // Move keeps carrying the player's ground momentum.
            if (!climbingWall)
            {
                var targetAngle = cam.eulerAngles.y;
                float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity,
                    turnSmoothTime * 5);
                if (aiming)
                {
                    angle = cam.eulerAngles.y;
                }

                transform.rotation = Quaternion.Euler(0f, angle, 0f);
            }

            anim.SetBool("jumping", true);
        }

        controller.Move(movingVector);
    }

    private void wallClimb()
    {
        // A reload skips the climb handling for this step; the flag is re-read from the animator
        // below.
        if (reloading)
        {
            climbingWall = false;
        }

        if (climbingWall)
        {
            aimToggle(false);
            // With the default 0.7 the climb ends once 70 percent of the WallClimb clip has
            // played.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > wallClimbAnimationTime)
            {
                if (!wallClimbFinished)
                {
                    cineCam.LookAt = normalCamFollow;
                    cineCam.Follow = normalCamFollow;
                    // The controller is disabled around the position write so it cannot hold the
                    // old position, then re-enabled to hand control back to move.
                    controller.enabled = false;
                    anim.CrossFadeInFixedTime("Idle", 0.01f);
                    // The hips sample is lowered by 0.25 and raised by heightDiffer; with the
                    // default 0.2 the net drop is 0.05.
                    transform.position = lastHipsPos - new Vector3(0, 0.25f, 0f)  + new Vector3(0, heightDiffer);
                    controller.enabled = true;
                    wallClimbFinished = true;
                }
            }
            else
            {
                wallClimbFinished = false;
                lastHipsPos = hips.position;
            }
        }

        climbingWall = anim.GetCurrentAnimatorStateInfo(0).IsName("WallClimb");
    }

    private void checkFront()
    {
        RaycastHit hitInFront = new RaycastHit();
        // A ray of 2 units from the player's origin along its facing; the nearest hit becomes
        // sensingObject, whose tag move checks for a climbable wall.
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hitInFront, 2f))
        {
            Debug.DrawLine(transform.position, hitInFront.point, Color.red);
            sensingObject = hitInFront.transform;
        }
        else
        {
            sensingObject = null;
        }
    }

    private void shoot()
    {
        RaycastHit hit = new RaycastHit();
        weapon wep = null;
        // A selected slot that is now empty falls back to empty hands before the weapon is
        // resolved.
        if (curSlotNumber > 0)
        {
            if (curSlotNumber == 1 && slot1 == null || curSlotNumber == 2 && slot2 == null)
            {
                curSlotNumber = 0;
            }
        }

        if (curSlotNumber == 1)
        {
            wep = slot1;
        }
        else if (curSlotNumber == 2)
        {
            wep = slot2;
        }

        if (wep == null)
        {
            anim.runtimeAnimatorController = emptyHand;
            return;
        }

        Transform firingPosition = wep.firingPosition;

        float shootingRange = wep.gunData.shootingRange;
        bool hasHit = false;
        // The aim point is whatever the screen centre ray hits within the gun's shootingRange.
        if (Physics.Raycast(FindObjectOfType<Camera>().ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)),
            out hit, shootingRange))
        {
            Debug.DrawLine(firingPosition.transform.position, hit.point);
            hasHit = true;
        }

        // If the muzzle is farther from the player than the aimed point, for example 0.8 against
        // 0.5, the target sits inside the gun's reach, so aiming is cancelled and the crosshair
        // hidden for this step.
        if (curSlotNumber > 0 && hasHit)
        {
            float distToHit = Vector3.Distance(transform.position, firingPosition.position);
            float distToOriginHit = Vector3.Distance(transform.position, hit.point);
            if (distToHit > distToOriginHit)
            {
                aimToggle(false);
                m_crosshair.active = false;
                return;
            }
        }
        m_crosshair.active = true;
        // Holding shoot also enters aim. A round fires only once readyToFire is set and layer 1's
        // weight is exactly 1; an empty magazine with matching ammo in loot starts a reload
        // instead.
        if (shooting && !reloading && !changingGun && !pickingLoot)
        {
            aimToggle(true);
            if (curSlotNumber > 0 && wep.readyToFire && anim.GetLayerWeight(1) == 1)
            {
                if (wep.roundsInMag > 0)
                {
                    wep.FireFx(hit);
                    transform.GetComponent<CinemachineImpulseSource>()
                        .GenerateImpulse(Camera.main.transform.forward);
                    m_crosshair.firing = true;
                }
                else if (getLootQuantity(wep.gunData.ammoType) > 0)
                {
                    reloading = true;
                }
            }
        }

        // The reload completes when layer 1's Reloading state passes 80 percent. It loads the
        // smaller of the loot count and the free space: 30 per mag, 12 loaded and 10 in loot gives
        // 22 loaded and 0 left.
        if (reloading)
        {
            anim.SetBool("reloading", true);
            if (anim.GetCurrentAnimatorStateInfo(1).IsName("Reloading"))
            {
                if (anim.GetCurrentAnimatorStateInfo(1).normalizedTime > 0.8f)
                {
                    anim.SetBool("reloading", false);
                    int tmpLoadUpAmount = Mathf.Clamp(getLootQuantity(wep.gunData.ammoType)
                        , 0, wep.gunData.roundsPerMag - wep.roundsInMag);
                    wep.roundsInMag += tmpLoadUpAmount;
                    updateLootQuantity(wep.gunData.ammoType, -tmpLoadUpAmount);
                    reloading = false;
                }
            }
        }
    }

    /// <summary>
    /// An empty slot fades its icon to near-zero alpha and clears the text. A filled slot shows
    /// "rounds  /reserve" and a tint that replaces the alpha just set: white, or red when the
    /// magazine is empty.
    /// </summary>
    private void updateGunUI()
    {
        if (slot1 == null)
        {
            weapon1Img.color = new Color(weapon1Img.color.r, 
                weapon1Img.color.g, 
                weapon1Img.color.b, 
                0.001f);
            weapon1Img.GetComponentInChildren<Text>().text = "";
        }
        else
        {
            weapon1Img.color = new Color(weapon1Img.color.r, 
                weapon1Img.color.g, 
                weapon1Img.color.b, 
                1f);
            weapon1Img.sprite = slot1.gunData.flatIcon;
            weapon1Img.GetComponentInChildren<Text>().text = slot1.roundsInMag + "  /" + getLootQuantity(slot1.gunData.ammoType);
            weapon1Img.color = slot1.roundsInMag > 0 ? Color.white : Color.red;
        }
        if (slot2 == null)
        {
            weapon2Img.color = new Color(weapon2Img.color.r, 
                weapon2Img.color.g, 
                weapon2Img.color.b, 
                0.001f);
            weapon2Img.GetComponentInChildren<Text>().text = "";
        }
        else
        {
            weapon2Img.color = new Color(weapon2Img.color.r, 
                weapon2Img.color.g, 
                weapon2Img.color.b, 
                1f);
            weapon2Img.sprite = slot2.gunData.flatIcon;
            weapon2Img.GetComponentInChildren<Text>().text = slot2.roundsInMag + "  /" + getLootQuantity(slot2.gunData.ammoType);
            weapon2Img.color = slot2.roundsInMag > 0 ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// The index arrives from the client, so it is range-checked before the server shows that
    /// weapon, hides its back copy and hides the rest, then relays to clients.
    /// </summary>
    [Command]
    void CmdUpdateActiveWeapon(int id)
    {
        if (weapons == null || id < 0 || id >= weapons.Length)
        {
            return;
        }

        weapons[id].gameObject.SetActive(true);
        weapons[id].weaponInBack.gameObject.SetActive(false);

        for (var i = 0; i < weapons.Length; i++)
        {
            if (i != id)
            {
                weapons[i].gameObject.SetActive(false);
            }
        }
        RpcUpdateActiveWeapon(id);
    }

    /// <summary>
    /// The owner already applied this locally in updateActiveGun, so only other clients act; id was
    /// range-checked by the command.
    /// </summary>
    [ClientRpc]
    void RpcUpdateActiveWeapon(int id)
    {
        if (isLocalPlayer)
        {
            return;
        }

        weapons[id].gameObject.SetActive(true);
        weapons[id].weaponInBack.gameObject.SetActive(false);

        for (var i = 0; i < weapons.Length; i++)
        {
            if (i != id)
            {
                weapons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every weapon, then shows only the one matching the selected slot. It picks the
    /// animator controller by animType, leaving it unchanged for other types, and sends the index
    /// to the server. With no slot selected, clearSelectedWeapon runs once per weapon.
    /// </summary>
    void updateActiveGun()
    {
        if (curSlotNumber == 1 && slot1 == null || curSlotNumber == 2 && slot2 == null)
        {
            curSlotNumber = 0;
            anim.runtimeAnimatorController = emptyHand;
        }

        Debug.Log("test @" + curSlotNumber);
        if (curSlotNumber == 0)
        {
            FindObjectOfType<ControlCanvas>().toggleGunControls(false);
        }
        else
        {
            FindObjectOfType<ControlCanvas>().toggleGunControls(true);
        }

        for (var i = 0; i < weapons.Length; i++)
        {
            weapons[i].gameObject.SetActive(false);

            if (curSlotNumber == 0)
            {
                FindObjectOfType<ControlCanvas>().clearSelectedWeapon();
                continue;
            }

            if (curSlotNumber == 1 && weapons[i] == slot1)
            {
                switch (slot1.gunData.animType)
                {
                    case AnimationType.BareHands:
                        anim.runtimeAnimatorController = emptyHand;
                        break;
                    case AnimationType.Rifle:
                        anim.runtimeAnimatorController = rifle;
                        break;
                }

                weapons[i].gameObject.SetActive(true);
                weapons[i].weaponInBack.gameObject.SetActive(false);
                CmdUpdateActiveWeapon(i);

                FindObjectOfType<ControlCanvas>().selectWeaponSlot1();
                
            }
            else if (curSlotNumber == 2 && weapons[i] == slot2)
            {
                switch (slot2.gunData.animType)
                {
                    case AnimationType.BareHands:
                        anim.runtimeAnimatorController = emptyHand;
                        break;
                    case AnimationType.Rifle:
                        anim.runtimeAnimatorController = rifle;
                        break;
                }

                weapons[i].gameObject.SetActive(true);
                weapons[i].weaponInBack.gameObject.SetActive(false);
                CmdUpdateActiveWeapon(i);
                
                FindObjectOfType<ControlCanvas>().selectWeaponSlot2();
            }
        }
    }

    /// <summary>
    /// Pushes lootList to the inventory UI, then returns the count of the first entry for lootType,
    /// or 0 if none.
    /// </summary>
    private int getLootQuantity(PickupItem lootType)
    {
        inventory.updateInventory(lootList);
        for (int i = 0; i < lootList.Count; i++)
        {
            if (lootList[i].item == lootType)
            {
                return lootList[i].count;
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds amount to the first matching entry and returns before the UI refresh. getLootQuantity,
    /// which updateGunUI calls every step, shows the change. If no entry matches, nothing is added.
    /// </summary>
    private void updateLootQuantity(PickupItem lootType, int amount)
    {
        for (int i = 0; i < lootList.Count; i++)
        {
            if (lootList[i].item == lootType)
            {
                lootList[i].count += amount;
                return;
            }
        }

        inventory.updateInventory(lootList);
    }

    /// <summary>
    /// Merges the count into an existing entry for the same item, or appends a new entry.
    /// </summary>
    public void pickupLoot(PickupItem loot, int count)
    {
        aimToggle(false);
        anim.CrossFadeInFixedTime("Pickup", 0.01f);
        for (int i = 0; i < lootList.Count; i++)
        {
            if (lootList[i].item == loot)
            {
                lootList[i].count += count;
                inventory.updateInventory(lootList);
                return;
            }
        }
        
        lootList.Add(new lootsListItem(loot, count));
        inventory.updateInventory(lootList);
    }

    /// <summary>
    /// Fills the first empty slot. When empty-handed the new gun is equipped at once; when the
    /// other slot is held it is shown on the back. With both slots full, the held slot is replaced
    /// and equipped, or slot1 when empty-handed.
    /// </summary>
    public void pickupWeapon(GunData gun)
    {
        aimToggle(false);
        anim.CrossFadeInFixedTime("Pickup", 0.01f);
        if (slot1 == null)
        {
            slot1 = findWeaponObject(gun);
            if (curSlotNumber == 0)
            {
                StartCoroutine(_changeSlot(1, true));
            }
            else if(curSlotNumber == 2)
            {
                slot1.weaponInBack.gameObject.SetActive(true);
                slot1.weaponInBack.localPosition = weaponSlot1Position.localPosition;
            }
        }
        else if (slot2 == null)
        {
            slot2 = findWeaponObject(gun);
            if (curSlotNumber == 0)
            {
                StartCoroutine(_changeSlot(2, true));
            }
            else if(curSlotNumber == 1)
            {
                slot2.weaponInBack.gameObject.SetActive(true);
                slot2.weaponInBack.localPosition = weaponSlot2Position.localPosition;
            }
        }
        else
        {
            if (curSlotNumber == 1 || curSlotNumber == 0)
            {
                slot1.weaponInBack.gameObject.SetActive(false);
                slot1 = findWeaponObject(gun);
                StartCoroutine(_changeSlot(1, true));
            }
            else if (curSlotNumber == 2)
            {
                slot2 = findWeaponObject(gun);
                StartCoroutine(_changeSlot(2, true));
            }
        }

        inventory.updateInventory(lootList);
    }

    /// <summary>
    /// Returns the first weapon whose gunData equals gun, or null when none matches.
    /// </summary>
    private weapon findWeaponObject(GunData gun)
    {
        foreach (var wpn in weapons)
        {
            if (wpn.gunData == gun)
            {
                return wpn;
            }
        }

        return null;
    }

    /// <summary>
    /// While crouched, a press only stands the player up.
    /// </summary>
    public void jump()
    {
        if (crouched)
        {
            crouched = false;
            return;
        }
        jumped = true;
    }

    public void aimBtnClicked()
    {
        if (aiming)
        {
            aimToggle(false);
        }
        else
        {
            aimToggle(true);
        }
    }

    public void shootBtnClicked()
    {
        shooting = true;
    }

    public void shootBtnUp()
    {
        shooting = false;
    }
    
    Vector3 direction = Vector3.zero;
    /// <summary>
    /// Enabling exactly one of the two Cinemachine cameras switches the view, and the aiming flag
    /// and animator bool stay in step with it.
    /// </summary>
    void aimToggle(bool value)
    {
        cineCam.enabled = !value;
        aimCam.enabled = value;
        aiming = value;
        anim.SetBool("aiming", value);
    }

    public void toggleCrouch()
    {
        crouched = !crouched;
    }

    public void reload()
    {
        reloading = true;
    }

    /// <summary>
    /// Choosing the slot already held requests empty hands (0).
    /// </summary>
    public void changeSlot(int slotNumber)
    {
        if (curSlotNumber == slotNumber)
        {
            slotNumber = 0;
        }
        StartCoroutine(_changeSlot(slotNumber, false));
    }

    /// <summary>
    /// The slot requested by the latest _changeSlot, applied by changeWeapon.
    /// </summary>
    int nextGun;

    /// <summary>
    /// A looted gun switches immediately. Otherwise this only plays DrawGun and keeps changingGun
    /// true while layer 1 is in DrawGun below 90 percent, polling every 0.1 s after a 0.2 s wait
    /// for the crossfade; the slot changes only if changeWeapon runs in that window.
    /// </summary>
    IEnumerator _changeSlot(int slotNumber, bool looted)
    {
        nextGun = slotNumber;
        if (looted)
        {
            curSlotNumber = nextGun;
            updateActiveGun();
        }
        else
        {
            anim.CrossFadeInFixedTime("DrawGun", 0.1f);
            yield return new WaitForSeconds(0.2f);
            while (anim.GetCurrentAnimatorStateInfo(1).IsName("DrawGun")
                   && anim.GetCurrentAnimatorStateInfo(1).normalizedTime < 0.9f)
            {
                aimToggle(false);
                changingGun = true;
                yield return new WaitForSeconds(0.1f);
            }

            changingGun = false;
        }
    }

    bool changingGun = false;
    /// <summary>
    /// Acts only during a draw: it shows the held gun on the back at its slot position, then
    /// switches to nextGun.
    /// </summary>
    public void changeWeapon()
    {
        if (changingGun)
        {
            if (curSlotNumber == 1)
            {
                slot1.weaponInBack.gameObject.SetActive(true);
                slot1.weaponInBack.localPosition = weaponSlot1Position.localPosition;
            } 
            else if (curSlotNumber == 2)
            {
                slot2.weaponInBack.gameObject.SetActive(true);
                slot2.weaponInBack.localPosition = weaponSlot2Position.localPosition;
            }
           
            curSlotNumber = nextGun;
            updateActiveGun();
        }
    }
}
