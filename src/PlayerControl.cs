using UnityEngine;

/// <summary>
/// Reads keyboard or on-screen touch input, tracks grounded, platform and flying state, and applies
/// movement, jumps, drops and damage; does nothing while controlEnabled is false.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    public float maxSpeed = 4f;                     // The fastest the player can travel in the x axis
    public float jumpForce = 600f;                  // Impulse force for jumping
    public float flySpeed = 5f;                     // Fastest the player can travel in the x axis when flying
    public float flyUpForce = 10f;                  // Impulse force up for fly
    public float flyDownForce = -1f;                // Impulse force down for fly
    public float waitTime = 5f;                     // Seconds for start waiting animation
    [HideInInspector]
    public bool isFacingRight = true;               // For determining which way the player is currently facing.
    [HideInInspector]
    public float musicVolume = 1f;                  // Music volume for restore after cave

    public GameObject controls;                     // GameObject prefab for buttons
    private Transform buttonLeft;                   // Transform left of GameObject that has collider component
    private Transform buttonRight;                  // Transform right
    private Transform buttonJump;                   // Transform jump
    private Transform buttonDown;                   // Transform down

    public Transform groundCheck1;                  // A position marking where to check if the player is grounded.
    public Transform groundCheck2;                  // A position marking where to check if the player is grounded.
    private float groundRadius = 0.2f;              // Radius of the overlap circle to determine if grounded
    public LayerMask whatIsGround;                  // A mask determining what is ground to the character
    public LayerMask whatIsPlatform;                // A mask determining what is platform to the character
    public LayerMask whatIsDamage;                  // A mask determining what can damage
    public LayerMask whatIsFatalDamage;             // A mask determining what can't be restored
    public AudioClip jumpSound;                     // Sound when player jumps
    public AudioClip dropSound;                     // Sound for down flyCloud
    public AudioClip deathSound;                    // Sound for player death
    public AudioClip lifeSound;                     // Sound for saving with one-time rune
    public float deathForce = 500f;                 // Force player when deathSound played

    private float waitAnimationTime = 1.5f;         // Amount of time the player waits before start animation
    private float flyStaySpeed = 1f;                // Player speed added for facing and flying
    private float flyStayForce = 0.04f;             // Constant upward force added for flying

    public bool controlEnabled = false;             // Can player move
    [HideInInspector]
    public float move;                              // Players movement axis

    [HideInInspector]
    public bool isCaveEntrance;                     // Get information if cave instrance
    [HideInInspector]
    public Vector2 caveEntrancePosition;            // Position of cave entrance for get back to the level

    private bool isFlying = false;                  // Logic for isFlying
    [HideInInspector]
    public bool setLeft, setRight, setJump, setDown;
    private Animator anim;                          // Reference to the player's animator component.
    private Camera myCam;                           // Reference to the camera
    private bool isGrounded;                        // Logic for checking player's grounded
    private bool isPlatform;                        // Logic for checking player on the platform
    private bool isDamaged;                         // For checking if damaged
    private bool isFatalDamaged;                    // For checking if fatal damaged
    private bool isWaiting;                         // If player waits for x seconds
    private float currentWaitTime;                  // Current wait time for manipulations
    private float currentPlatformSpeed;             // Speed coming from platform
    private ScoreAndControls score;                 // Reference to score component
    private bool isPlatformGame;

    void Start()
    {
        // Setting up references.
        myCam = Camera.main;
        isPlatformGame = Constants.isPlatformGame;

        if (isPlatformGame)
        {
           
                GameObject controlsObject = Instantiate(controls, new Vector3(0, 0, 10), Quaternion.identity) as GameObject;

                buttonLeft = controlsObject.transform.FindChild("ButtonLeft");
                buttonRight = controlsObject.transform.FindChild("ButtonRight");
                buttonJump = controlsObject.transform.FindChild("ButtonJump");
                buttonDown = controlsObject.transform.FindChild("ButtonDown");
                foreach (TouchLogic button in controlsObject.GetComponentsInChildren<TouchLogic>()) button.player = transform;
           
        }
        
        currentWaitTime = waitTime;
        anim = GetComponent<Animator>();

        // Setting start values
        anim.SetBool("Ground", true);
        anim.SetBool("isWaiting", false);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Collision: if player collider with damage layer
        if ((whatIsDamage.value & 1<<collision.collider.gameObject.layer) == 1 << collision.collider.gameObject.layer)
        {
            // Only flagged here; the rune save or death is resolved in the next FixedUpdate.
            isDamaged = true;
        }

        // Collision: if player collider with fatal damage layer
        if ((whatIsFatalDamage.value & 1<<collision.collider.gameObject.layer) == 1 << collision.collider.gameObject.layer)
        {
            isFatalDamaged = true;
        }
    }

    /// <summary>
    /// Touch buttons act as latches: Began sets a flag and clears its opposite (left/right,
    /// jump/down), and Ended or Canceled on the same button clears it. Button transforms are only
    /// assigned in Start when isPlatformGame is true, so touches are read only then.
    /// </summary>
    void CalcTouchLogic()
    {
        if (isPlatformGame && Input.touches.Length > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (buttonLeft.guiTexture != null)
                {
                    if (buttonLeft.guiTexture.HitTest(Input.GetTouch(i).position))
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {

                            setLeft = true;
                            setRight = false;
                        }
                        
                        // A finger that slides off a button before lifting ends outside its
                        // HitTest, so that flag stays set until the button is touched again.
                        if (Input.GetTouch(i).phase == TouchPhase.Canceled ||
                                Input.GetTouch(i).phase == TouchPhase.Ended)
                        {
                            setLeft = false;
                        }
                    }
                }
                if (buttonRight.guiTexture != null)
                {
                    if (buttonRight.guiTexture.HitTest(Input.GetTouch(i).position))
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {

                            setLeft = false;
                            setRight = true;
                        }

                        if (Input.GetTouch(i).phase == TouchPhase.Canceled ||
                            Input.GetTouch(i).phase == TouchPhase.Ended)
                        {

                            setRight = false;
                        }
                    }
                }
                if (buttonJump.guiTexture != null)
                {
                    if (buttonJump.guiTexture.HitTest(Input.GetTouch(i).position))
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {

                            setDown = false;
                            setJump = true;
                        }

                        if (Input.GetTouch(i).phase == TouchPhase.Canceled ||
                            Input.GetTouch(i).phase == TouchPhase.Ended)
                        {
                            setJump = false;
                        }
                    }
                }
                if (buttonDown.guiTexture != null)
                {
                    if (buttonDown.guiTexture.HitTest(Input.GetTouch(i).position))
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {

                            setDown = true;
                            setJump = false;
                        }

                        if (Input.GetTouch(i).phase == TouchPhase.Canceled ||
                            Input.GetTouch(i).phase == TouchPhase.Ended)
                        {
                            setDown = false;
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        if (!controlEnabled)
        {
            return;
        }

        CalcTouchLogic();

        // if wait more than waitTime, set animation for wait
        currentWaitTime -= Time.deltaTime;
        // Flips between waiting and not waiting each time the timer runs out, so the idle
        // animation starts after waitTime seconds and then toggles every waitAnimationTime seconds
        // until input resets it.
        if (currentWaitTime < 0)
        {
            
                isWaiting = !isWaiting;
                anim.SetBool("isWaiting", isWaiting);
                ResetWaitTime();
            
        }
        
		// if player not touching grounds but one of ground touching the platform, move angles
		if (!isGrounded && !isFlying)
		{
			// Looks up the child by the groundCheck name, so a second child sharing that name may
			// be found instead.
			Vector2 ray1 = new Vector2(transform.FindChild(groundCheck1.name).position.x, transform.FindChild(groundCheck1.name).position.y);
			Vector2 ray2 = new Vector2(transform.FindChild(groundCheck2.name).position.x, transform.FindChild(groundCheck2.name).position.y);

			Debug.DrawLine(ray1, new Vector2(ray1.x, ray1.y-1));
			Debug.DrawLine(ray2, new Vector2(ray2.x, ray2.y-1));

			RaycastHit2D plat1 = Physics2D.Raycast(ray1, -Vector2.up, 1, whatIsPlatform);
			RaycastHit2D plat2 = Physics2D.Raycast(ray2, -Vector2.up, 1, whatIsPlatform);


			if (plat1.collider != null)
			{
				Constants.downObject = plat1.collider.transform;
			}
            else if (plat2.collider != null)
			{
				Constants.downObject = plat2.collider.transform;
			}else
			{
				Constants.downObject = null;
			}

			
		}

        // If the jump button is pressed and the player is grounded then the player should jump
        if (!isFlying && isGrounded)
        {
            // setJump is cleared here so a single touch gives a single jump; it would otherwise
            // fire again on every grounded frame.
            if (Input.GetButtonDown("Jump") || setJump)
            {
                setJump = false;

                // if player waiting and jump, set player put his back hand
                isWaiting = false;
                anim.SetBool("isWaiting", isWaiting);
                ResetWaitTime();

                anim.SetBool("Ground", false);

                // Zeroing velocity first makes every jump the same height whatever the vertical
                // speed was at take-off.
                rigidbody2D.velocity = Vector2.zero;
                rigidbody2D.AddForce(new Vector2(0, jumpForce));

                // if we have clip for jump, turn it on
                if (jumpSound != null)
                {
                    AudioSource.PlayClipAtPoint(jumpSound, Camera.main.transform.position, 1.0f);
                }

                // Each action returns early, so at most one of jump, fly up, drop or fly down is
                // handled per frame, and the hover force below is skipped that frame.
                return;
            }
        }
        
        // If the jump button is pressed and player on fly status, then add force
        if (isFlying)
        {
            if (Input.GetButtonDown("Jump") || setJump)
            {
                setJump = false;

                anim.SetBool("isClimb", true);
                rigidbody2D.AddForce(new Vector2(0, flyUpForce));

                // if we have clip for fly up, turn it on
                if (jumpSound != null)
                {
                    AudioSource.PlayClipAtPoint(jumpSound, Camera.main.transform.position, 1.0f);
                }

                return;
            }
        }

        // If the down button is pressed and the player is not on fly status, then play down animation
        if (!isFlying)
        {
            if (Input.GetButtonDown("Drop") || setDown)
            {
                setDown = false;

                // On a cave entrance the player and camera jump to caveEntrancePosition, keeping
                // their own z, and the "Music" object gets musicVolume; the platform drop check
                // below still runs.
                if (isCaveEntrance)
                {
                    // Change to cave position
                    transform.position = new Vector3(caveEntrancePosition.x, caveEntrancePosition.y, transform.position.z);
                    myCam.transform.position = new Vector3(caveEntrancePosition.x, caveEntrancePosition.y, myCam.transform.position.z);

                    // Changing music volume
                    GameObject music = GameObject.Find("Music");

                    if (music != null)
                    {
                        music.audio.volume = musicVolume;
                    }
                }

				Vector2 ray1 = new Vector2(transform.FindChild(groundCheck1.name).position.x, transform.FindChild(groundCheck1.name).position.y);
				Vector2 ray2 = new Vector2(transform.FindChild(groundCheck2.name).position.x, transform.FindChild(groundCheck2.name).position.y);

				// Half a unit reach here, shorter than the one unit used for downObject, so
				// dropping only works when standing close above a platform.
				RaycastHit2D plat1 = Physics2D.Raycast(ray1, -Vector2.up, 0.5f, whatIsPlatform);
				RaycastHit2D plat2 = Physics2D.Raycast(ray2, -Vector2.up, 0.5f, whatIsPlatform);

                Transform transPlat = null;

				if (plat1.collider != null)
				{
                    transPlat = plat1.collider.transform;
				}
				else if (plat2.collider != null)
				{
                    transPlat = plat2.collider.transform;
				}

                if (transPlat != null)
                {
                    isWaiting = false;
                    anim.SetBool("isWaiting", isWaiting);
                    ResetWaitTime();

                    anim.SetBool("Ground", false);

                    // Setting press down for colliders of platform
                    Constants.isGoDown = true;
					BoxCollider2D boxCollider = transPlat.GetComponent<BoxCollider2D>();
					// Turning the platform's box collider into a trigger lets the player fall
					// through it; GetComponent returning null would throw here, so the platform
					// must carry a BoxCollider2D.
					boxCollider.isTrigger = true;
                }else
                {
                    Constants.isGoDown = false;
                }

                return;
            }
        }

        // If the down button is pressed and the player isFlying, then add down force
        if (isFlying)
        {
            if (Input.GetButtonDown("Drop") || setDown)
            {
                setDown = false;

                rigidbody2D.AddForce(new Vector2(0, flyDownForce));

                // if we have clip for drop sound, turn it on
                if (dropSound != null)
                {
                    AudioSource.PlayClipAtPoint(dropSound, Camera.main.transform.position, 1.0f);
                }

                return;
            }
        }

        // If the player isFlying, then the player force up little bit 
        if (isFlying)
        {
            // Small constant upward push every frame while flying to slow the fall; it is added
            // per frame, so its effect depends on frame rate.
            rigidbody2D.AddForce(new Vector2(0, flyStayForce));
        }
    }

    void FixedUpdate()
    {
        if (!controlEnabled)
        {
            return;
        }

        // Does player grounded
        bool ground1 = Physics2D.OverlapCircle(groundCheck1.position, groundRadius, whatIsGround);
        bool ground2 = Physics2D.OverlapCircle(groundCheck2.position, groundRadius, whatIsGround);
        bool platform1 = Physics2D.OverlapCircle(groundCheck1.position, groundRadius, whatIsPlatform);
        bool platform2 = Physics2D.OverlapCircle(groundCheck2.position, groundRadius, whatIsPlatform);

        // Ground and platform layers both count as grounded; isPlatform is true only for the
        // platform layer.
        if (ground1 || ground2 || platform1 || platform2)
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }

        if (platform1 || platform2)
        {
            isPlatform = true;
        }
        else
        {
            isPlatform = false;
        }

        // Check on which platform game
        if (isPlatformGame)
        {
            // Touch flags give only full speed: right wins over left, so move is always exactly
            // -1, 0 or 1 here.
            if (setRight)
            {
                move = 1;
            }
            else if (setLeft)
            {
                move = -1;
            }else
            {
                move = 0;
            }
        }else
        {
            // Move the player
            move = Input.GetAxis("Horizontal");
        }

        // Turn on all animations
        anim.SetBool("Ground", isGrounded);
        anim.SetBool("isFlying", isFlying);



        // if player damaged, active all animations
        if (isDamaged || isFatalDamaged)
        {
            // Assumes a Runes component on the player; without one this throws on any damage.
            Runes runes = GetComponent<Runes>();

            // The extra-life save covers only normal damage; fatal damage, or damage without a
            // life rune, always ends the level.
            if (isDamaged && runes.hasLife)
            {
                // Grants a 3 second immortal rune and spends the life rune so it works only once.
                runes.GetImmortalRune(3f, 0);
                runes.DestroyLifeRune();

                isDamaged = false;

                // Disabling and re-enabling the collider resets its contacts, so collisions still
                // touching are reported again through OnCollisionEnter2D.
                collider2D.enabled = false;
                collider2D.enabled = true;

                // if we have clip for lifeSound, turn it on
                if (lifeSound != null)
                {
                    AudioSource.PlayClipAtPoint(lifeSound, Camera.main.transform.position, 1.0f);
                }
            }
            else
            {
                // Stops control first so Update and FixedUpdate return early from the next frame
                // on.
                StopGame();
            
                // Anyway set damage animation
                anim.SetBool("Damage", isDamaged);
            
                // if we have clip for deathSound, turn it on
                if (deathSound != null)
                {
                    AudioSource.PlayClipAtPoint(deathSound, Camera.main.transform.position, 1.0f);
                }
            
                // Stop music
                Transform musicObj = Camera.main.transform.FindChild("Music");
            
                if (musicObj != null)
                {
                    musicObj.GetComponent<AudioSource>().Stop();
                }
            
                // Finish game
                GameObject.Find("EndPoint").transform.GetComponent<EndGame>().EndLevel(false);
                Camera.main.GetComponent<Pause>().SetPause(false);

                // Death clears the checkpoint spawn, so the next start is not at the checkpoint.
                Constants.spawnOnCheckpoint = false;

                return;
            }
        }
        
        // if player is flying, set animations and movement for player
        if (isFlying)
        {
            Vector2 speed = rigidbody2D.velocity;

            if (speed.y < -0.1)
            {
                anim.SetBool("isClimb", false);
            }

            anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
            anim.SetFloat("Speed", Mathf.Abs(move * flySpeed));
            // Flying always adds flyStaySpeed in the facing direction, so with no input the player
            // drifts forward at 1 unit/s; full input right gives 5 + 1 = 6.
            rigidbody2D.velocity = new Vector2(move * flySpeed + (isFacingRight ? flyStaySpeed : -flyStaySpeed), rigidbody2D.velocity.y);
        }
        else
        {
            // if player is not flying, set animations and movement for player 
            anim.SetFloat("vSpeed", rigidbody2D.velocity.y);

            if (move != 0)
            {
                isWaiting = false;
                anim.SetBool("isWaiting", isWaiting);
                ResetWaitTime();
            }
            anim.SetFloat("Speed", Mathf.Abs(move * maxSpeed));

            // Velocity is set, not added, so horizontal speed is exactly input times maxSpeed plus
            // the carrying platform's speed. Example: move 1, platform 1.5 gives 5.5.
            rigidbody2D.velocity = new Vector2(move * maxSpeed + currentPlatformSpeed, rigidbody2D.velocity.y);

                
        }

        // If the input is moving the player right and the player is facing left/... flip.
        if (move > 0 && !isFacingRight)
        {
            Flip();
        }
            // Otherwise if the input is moving the player left and the player is facing right...
        else if (move < 0 && isFacingRight)
        {
            Flip();
        }
    }

    public void StopGame()
    {
        controlEnabled = false;
        anim.SetFloat("Speed", 0f);
        Camera.main.GetComponent<ScoreAndControls>().gameStarted = false;
    }

    public void ResetWaitTime()
    {
        // Chooses the interval for the next toggle: waitAnimationTime while the idle animation
        // runs, waitTime before it starts.
        if (isWaiting)
        {
            currentWaitTime = waitAnimationTime;
        }else
        {
            currentWaitTime = waitTime;
        }
    }
    
    /// <summary>
    /// Mirrors the sprite by negating the x scale; child transforms such as the ground checks flip
    /// with it.
    /// </summary>
    private void Flip()
    {
        isFacingRight = !isFacingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    /// <summary>
    /// Speed added to horizontal velocity every physics step until set again, typically back to 0
    /// when leaving a platform.
    /// </summary>
    public void SetPlatformSpeed(float speed)
    {
        currentPlatformSpeed = speed;
    }

    public void SetFly(bool value)
    {
        isFlying = value;
    }

    private void LoadCheckpoint()              // For reset after checkpoint
    {
        GameManager gm = Camera.main.GetComponent<GameManager>();
        // Finds the spawned copy by the "(Clone)" suffix Unity gives instantiated objects,
        // destroys it and spawns anew.
        GameObject spawnedPlayer = GameObject.Find(gm.player.name + "(Clone)");

        Destroy(spawnedPlayer);

        gm.SpawnPlayer();
        
        controlEnabled = true;
        Camera.main.GetComponent<ScoreAndControls>().gameStarted = true;
    }
}
