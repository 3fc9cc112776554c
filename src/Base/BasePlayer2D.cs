/*
 * Runs a 2D player's life cycle: the player waits hidden and inert until a wake input starts play,
 * then cycles through alive, dead and respawn states in Update. FixedUpdate refreshes four
 * edge-contact flags before the velocity hook runs. Revive, TakeDamage and Die share the playing,
 * dead, invulnerable, lives and health fields, and each checks them so a call in the wrong state
 * does nothing. Subclasses supply movement through ManageInput and UpdateVelocity and can read the
 * contact flags, which come from the first collider found in box, circle, capsule order.
 */
using UnityEngine;



namespace Base
{
  public class BasePlayer2D : BaseMonoBehaviour
  {
    public int playerNum = 0;

    /// <summary>
    /// Each Die takes one; once it reaches 0 no respawn happens and the player stays dead while
    /// playing remains true.
    /// </summary>
    [HideInInspector]
    public int lives = 1000;

    [HideInInspector]
    public bool playing = false;
    [HideInInspector]
    public bool dead = true;
    [HideInInspector]
    public bool invulnerable = false;

    /// <summary>
    /// Captured from the transform in Awake; every Revive moves the player back here.
    /// </summary>
    [HideInInspector]
    public Vector2 startPos = Vector2.zero;

    [HideInInspector]
    public float health = 100;
    [HideInInspector]
    public float maxHealth = 100;

    [HideInInspector]
    public float energy = 100;
    [HideInInspector]
    public float maxEnergy = 100;

    [HideInInspector]
    public int score = 0;
  

    /// <summary>
    /// Seconds spent dead before the next respawn, counted down with scaled time in Update.
    /// </summary>
    protected float deadCooldown = 1f;
    protected float currentDeadCooldown = 0f;

    /// <summary>
    /// Length of spawn protection; at 0 the invulnerable flag set by Revive clears on the next
    /// Update, so protection lasts a single frame unless a subclass raises this.
    /// </summary>
    protected float invulnerableCooldown = 0f;
    protected float currentInvulnerableCooldown = 0f;


    protected SpriteRenderer spriteRenderer;

    protected CircleCollider2D circleCollider;
    protected BoxCollider2D boxCollider;
    protected CapsuleCollider2D capsuleCollider;

    protected Rigidbody2D rigidBody;

    /// <summary>
    /// Probe thickness and its gap from the collider edge; the offset is half the thickness, so
    /// each probe's inner face lies on the edge and it reaches only outward, e.g. a top probe
    /// centred at max.y + 0.01 spans max.y to max.y + 0.02.
    /// </summary>
    protected float collideBoxSize = 0.02f;
    protected float collideBoxOffset = 0.01f;
    /// <summary>
    /// Bit mask passed to every BoxCast, so only colliders on layer 0 set the contact flags.
    /// </summary>
    protected int collideLayerMask = 1; //Default

    /// <summary>
    /// Rewritten by UpdateCollisions on each physics step while alive; they keep their last values
    /// while dead or not playing.
    /// </summary>
    protected bool collidingUp = false;
    protected bool collidingDown = false;
    protected bool collidingRight = false;
    protected bool collidingLeft = false;

    protected BaseInputListener inputListener;
    
    

    /// <summary>
    /// Leaves the player hidden with colliders off and the body kinematic until StartPlaying; a
    /// SpriteRenderer on the same GameObject is expected, since it is used directly.
    /// </summary>
    protected virtual void Awake()
    {
      inputListener = GetComponent<BaseInputListener>();
      // Makes sure inputListener is set, since Update calls it every frame.
      if (inputListener == null)
        inputListener = gameObject.AddComponent<BaseInputListener>(); //Set Default

      spriteRenderer = GetComponent<SpriteRenderer>();
      startPos = new Vector2(transform.position.x, transform.position.y);
      spriteRenderer.enabled = false;

      rigidBody = gameObject.GetComponent<Rigidbody2D>();
      circleCollider = gameObject.GetComponent<CircleCollider2D>();
      boxCollider = gameObject.GetComponent<BoxCollider2D>();
      capsuleCollider = gameObject.GetComponent<CapsuleCollider2D>();

      EnableController(false);

    }

    /// <summary>
    /// Frame-level state machine: while not playing only wake input is checked; while dead the
    /// respawn timer runs; while alive invulnerability ticks down and gameplay input is handled.
    /// </summary>
    protected virtual void Update()
    {
      // Play game when playing
      if (playing)
      {
        // Manages death of player
        if (dead)
        {
          // Wait death Cooldown before respawn
          if (currentDeadCooldown <= 0)
          {
            // Respawn Player
            if (lives > 0)
              Revive();
          }
          else
            currentDeadCooldown -= Time.deltaTime;
        }
        else
        {
          // Manage invulnerability 
          if (invulnerable && currentInvulnerableCooldown <= 0)
          {
            invulnerable = false;
            SetColor2DAlpha(1f, false);
          }
          else if (invulnerable)
          {
            // Uses scaled time like the death timer, so a timeScale of 0 freezes both timers.
            currentInvulnerableCooldown -= Time.deltaTime;
            SetColor2DAlpha(0.5f, false);
          }

          //Listen for Inputs
          if (inputListener.ShouldReactToInput())
            ManageInput();
        }
      }
      // Wait for game to start
      else
      {
        //Listen for Inputs
        if (inputListener.ShouldReactToInput())
          ListenToWakeInput();
      }
    }

    /// <summary>
    /// Contacts are refreshed before UpdateVelocity so a subclass sets velocity from this step's
    /// flags; nothing runs while dead, when the colliders are disabled.
    /// </summary>
    protected void FixedUpdate()   
    {
      // If playing update the Velocity
      if (playing && !dead)
      {
        UpdateCollisions();

        UpdateVelocity();
      }
    }

    /// <summary>
    /// Guarded so calling it again while playing does not trigger an extra Revive.
    /// </summary>
    public virtual void StartPlaying()
    {
      if (playing == false)
      {
        playing = true;
        Revive();
      }
    }

    // Start a new Life as Player
    public virtual void Revive()
    {
      // Restores full health and energy, re-enables physics and shows the sprite at startPos; with
      // no lives left the call does nothing.
      if (lives > 0)
      {
        EnableController(true);

        dead = false;
        // Die ignores calls while this is set, until the invulnerability timer clears it in
        // Update.
        invulnerable = true;

        energy = maxEnergy;
        health = maxHealth;
        currentInvulnerableCooldown = invulnerableCooldown;

        spriteRenderer.enabled = true;

        SetPosXY(startPos.x, startPos.y, false);

      }
    }

    // Take damage from a source
    public virtual void TakeDamage(float damage)
    {
      // Damage is dropped entirely while invulnerable, so health never falls during spawn
      // protection.
      if (invulnerable)
        return;
      health -= damage;

      if (health <= 0)
      {
        // Clamped so overkill, e.g. 30 health taking 50, leaves 0 instead of -20.
        health = 0;
        Die();
      }
    }

    // Ends the Players life
    public virtual void Die()
    {
      // Ignored when not playing, already dead or invulnerable, so repeated calls cost only one
      // life.
      if (playing && !dead && !invulnerable)
      {
        EnableController(false);

        dead = true;

        health = 0;
        energy = 0;
        lives--;

        invulnerable = false;
        spriteRenderer.enabled = false;

        // Starts the respawn delay; Update counts it down and calls Revive once it reaches 0, e.g.
        // 1 s at 60 fps is about 60 frames.
        currentDeadCooldown = deadCooldown;
      }
    }

    /// <summary>
    /// Toggles every attached collider together with the body's kinematic state; when disabled,
    /// forces and gravity no longer move the body and its colliders stop colliding, so the hidden
    /// player stays put.
    /// </summary>
    protected virtual void EnableController(bool enable)
    {
      if (enable)
      {
        if (circleCollider != null)
          circleCollider.enabled = true;

        if (boxCollider != null)
          boxCollider.enabled = true;

        if (capsuleCollider != null)
          capsuleCollider.enabled = true;


        if (rigidBody != null)
          rigidBody.isKinematic = false;
      }
      else
      {
        if (circleCollider != null)
          circleCollider.enabled = false;

        if (boxCollider != null)
          boxCollider.enabled = false;

        if (capsuleCollider != null)
          capsuleCollider.enabled = false;

        if (rigidBody != null)
          rigidBody.isKinematic = true;
      }
    }

    /// <summary>
    /// Only one collider is probed: a box takes priority over a circle, and a circle over a
    /// capsule.
    /// </summary>
    protected void UpdateCollisions()
    {
      if (boxCollider != null)
      {
        float centerX, centerY, topBoundary, bottomBoundary, rightBoundary, leftBoundary, subBoxSizeX, subBoxSizeY;



        centerX = boxCollider.bounds.center.x;
        centerY = boxCollider.bounds.center.y;

        topBoundary = boxCollider.bounds.max.y;
        bottomBoundary = boxCollider.bounds.min.y;

        rightBoundary = boxCollider.bounds.max.x;
        leftBoundary = boxCollider.bounds.min.x;

        // Probes cover 4/5 of the side, leaving 10% clear at each end, so a surface touching only
        // one side, such as a wall, does not also set the up or down flag; for a 1 by 2 box the
        // top and bottom probes are 0.8 wide and the side probes 1.6 tall.
        subBoxSizeX = boxCollider.bounds.size.x * 4.0f / 5.0f;
        subBoxSizeY = boxCollider.bounds.size.y * 4.0f / 5.0f;

        // A BoxCast with distance 0 acts as an overlap test at the probe position; the hit result
        // converts to true when a collider was found.
        collidingUp = (Physics2D.BoxCast(new Vector2(centerX, topBoundary + collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.up, 0, collideLayerMask)) ? true : false;
        collidingDown = (Physics2D.BoxCast(new Vector2(centerX, bottomBoundary - collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.down, 0, collideLayerMask)) ? true : false;

        collidingRight = (Physics2D.BoxCast(new Vector2(rightBoundary + collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.right, 0, collideLayerMask)) ? true : false;
        collidingLeft = (Physics2D.BoxCast(new Vector2(leftBoundary - collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.left, 0, collideLayerMask)) ? true : false;
      }
      else if (circleCollider != null)
      {
        float centerX, centerY, topBoundary, bottomBoundary, rightBoundary, leftBoundary, subBoxSizeX, subBoxSizeY;



        // Uses the circle's axis-aligned bounds, so the probes sit on its bounding square, not on
        // the curve.
        centerX = circleCollider.bounds.center.x;
        centerY = circleCollider.bounds.center.y;

        topBoundary = circleCollider.bounds.max.y;
        bottomBoundary = circleCollider.bounds.min.y;

        rightBoundary = circleCollider.bounds.max.x;
        leftBoundary = circleCollider.bounds.min.x;

        subBoxSizeX = circleCollider.bounds.size.x * 4.0f / 5.0f;
        subBoxSizeY = circleCollider.bounds.size.y * 4.0f / 5.0f;

        collidingUp = (Physics2D.BoxCast(new Vector2(centerX, topBoundary + collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.up, 0, collideLayerMask)) ? true : false;
        collidingDown = (Physics2D.BoxCast(new Vector2(centerX, bottomBoundary - collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.down, 0, collideLayerMask)) ? true : false;

        collidingRight = (Physics2D.BoxCast(new Vector2(rightBoundary + collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.right, 0, collideLayerMask)) ? true : false;
        collidingLeft = (Physics2D.BoxCast(new Vector2(leftBoundary - collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.left, 0, collideLayerMask)) ? true : false;
      }
      else if (capsuleCollider != null)
      {
        float centerX, centerY, topBoundary, bottomBoundary, rightBoundary, leftBoundary, subBoxSizeX, subBoxSizeY;



        centerX = capsuleCollider.bounds.center.x;
        centerY = capsuleCollider.bounds.center.y;

        topBoundary = capsuleCollider.bounds.max.y;
        bottomBoundary = capsuleCollider.bounds.min.y;

        rightBoundary = capsuleCollider.bounds.max.x;
        leftBoundary = capsuleCollider.bounds.min.x;

        subBoxSizeX = capsuleCollider.bounds.size.x * 4.0f / 5.0f;
        subBoxSizeY = capsuleCollider.bounds.size.y * 4.0f / 5.0f;

        collidingUp = (Physics2D.BoxCast(new Vector2(centerX, topBoundary + collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.up, 0, collideLayerMask)) ? true : false;
        collidingDown = (Physics2D.BoxCast(new Vector2(centerX, bottomBoundary - collideBoxOffset),
                           new Vector2(subBoxSizeX, collideBoxSize),
                           0, Vector2.down, 0, collideLayerMask)) ? true : false;

        collidingRight = (Physics2D.BoxCast(new Vector2(rightBoundary + collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.right, 0, collideLayerMask)) ? true : false;
        collidingLeft = (Physics2D.BoxCast(new Vector2(leftBoundary - collideBoxOffset, centerY),
                           new Vector2(collideBoxSize, subBoxSizeY),
                           0, Vector2.left, 0, collideLayerMask)) ? true : false;
      }

      else
      {
        // No supported collider: report no contact on any side.
        collidingLeft = false;
        collidingRight = false;
        collidingUp = false;
        collidingDown = false;
      }
    }

    /// <summary>
    /// Per-frame hook for subclasses, called from Update only while alive and when the input
    /// listener allows.
    /// </summary>
    protected virtual void ManageInput()
    {
    }

    /// <summary>
    /// Physics-step hook for subclasses, called after UpdateCollisions while playing and alive.
    /// </summary>
    protected virtual void UpdateVelocity()
    {
    }
    
    /// <summary>
    /// Default wake input: holding Space starts play; subclasses can replace it.
    /// </summary>
    protected virtual void ListenToWakeInput()
    {
      if (Input.GetKey(KeyCode.Space))
        StartPlaying();

    }

    /// <summary>
    /// Draws the probe geometry in the editor, with the collider bounds in red and then the four
    /// probes in green, using the same offsets and 4/5 sizes as UpdateCollisions. Components are
    /// looked up on each call, so drawing also works in edit mode, where the fields cached in Awake
    /// are unset.
    /// </summary>
    protected virtual void OnDrawGizmosSelected()
    {
      Gizmos.color = Color.red;
      BoxCollider2D boxColl = GetComponent<BoxCollider2D>();
      if (boxColl != null)
      {

        float centerX, centerY, topBoundary, rightBoundary, leftBoundary, bottomBoundary, subBoxSizeX, subBoxSizeY;
        centerX = boxColl.bounds.center.x;
        centerY = boxColl.bounds.center.y;

        topBoundary = boxColl.bounds.max.y;

        rightBoundary = boxColl.bounds.max.x;
        leftBoundary = boxColl.bounds.min.x;

        bottomBoundary = boxColl.bounds.min.y;
        subBoxSizeX = boxColl.bounds.size.x * 4.0f / 5.0f;
        subBoxSizeY = boxColl.bounds.size.y * 4.0f / 5.0f;

        Gizmos.DrawWireCube(boxColl.bounds.center, new Vector3(boxColl.bounds.size.x, boxColl.bounds.size.y, 0.01f));
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector2(centerX, topBoundary + collideBoxOffset),
                            new Vector2(subBoxSizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(centerX, bottomBoundary - collideBoxOffset),
                            new Vector2(subBoxSizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(rightBoundary + collideBoxOffset, centerY),
                            new Vector2(collideBoxSize, subBoxSizeY));
        Gizmos.DrawWireCube(new Vector2(leftBoundary - collideBoxOffset, centerY),
                            new Vector2(collideBoxSize, subBoxSizeY));
      }
      // Capsule colliders get no gizmo here, though UpdateCollisions probes them.
      CircleCollider2D circColl = GetComponent<CircleCollider2D>();
      if (circColl != null)
      {

        float centerX, centerY, topBoundary, rightBoundary, leftBoundary, bottomBoundary, subBoxSizeX, subBoxSizeY;
        centerX = circColl.bounds.center.x;
        centerY = circColl.bounds.center.y;

        topBoundary = circColl.bounds.max.y;

        rightBoundary = circColl.bounds.max.x;
        leftBoundary = circColl.bounds.min.x;

        bottomBoundary = circColl.bounds.min.y;
        subBoxSizeX = circColl.bounds.size.x * 4.0f / 5.0f;
        subBoxSizeY = circColl.bounds.size.y * 4.0f / 5.0f;

        Gizmos.DrawWireCube(circColl.bounds.center, new Vector3(circColl.bounds.size.x, circColl.bounds.size.y, 0.01f));
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector2(centerX, topBoundary + collideBoxOffset),
                            new Vector2(subBoxSizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(centerX, bottomBoundary - collideBoxOffset),
                            new Vector2(subBoxSizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(rightBoundary + collideBoxOffset, centerY),
                            new Vector2(collideBoxSize, subBoxSizeY));
        Gizmos.DrawWireCube(new Vector2(leftBoundary - collideBoxOffset, centerY),
                            new Vector2(collideBoxSize, subBoxSizeY));
      }
    }
  }
}
