using UnityEngine;

/// <summary>
/// Hand-written kinematic mover: no Rigidbody, every frame applies friction, key acceleration and
/// gravity, then trims the step with raycasts against walls and ground before moving the transform.
/// </summary>
public class PlayerMover : MonoBehaviour 
{
	protected bool wasForwardPressed;
	protected bool wasBackwardPressed;
	protected bool wasLeftPressed;
	protected bool wasRightPressed;
	protected bool wasJumpPressed;
	protected bool wasReloadPressed;
	protected bool wasUsePressed;
	protected bool wasSpecialPressed;
	protected bool wasFirePrimaryPressed;
	protected bool wasFireSecondaryPressed;
	protected bool wasFireTertiaryPressed;

	protected bool forwardPressed;
	protected bool backwardPressed;
	protected bool leftPressed;
	protected bool rightPressed;

	protected bool jumpPressed;
	protected bool reloadPressed;
	protected bool usePressed;
	protected bool specialPressed;

	protected bool firePrimaryPressed;
	protected bool fireSecondaryPressed;
	protected bool fireTertiaryPressed;

	protected bool jumpHolding;

	protected float velocityMagnitude;
	protected float extraJumpWarningTime;
	protected float jumpPressedTime;
	protected float landTime;

	public float radius = 15; //player character's "radius"
	public float height = 50;
	protected LayerMask groundLayer; //the layer that holds the terrain ground
	public float speed = 128f;
	
	protected RaycastHit raycastHit; //just the variable that will hold raycast info
	protected Vector3 velocity = Vector3.zero;
	protected bool touchingGround = true;
	
	public float jumpSpeed = 80f; //how fast upward the jump pushes you forward
	public float gravity = -65f;  //how fast the fall is
	
	/// <summary>
	/// Overwritten with Time.deltaTime at the top of every Update, so this starting value is only
	/// read before the first frame.
	/// </summary>
	protected float t = 0.0334f; //t is just a stand-in for Time.deltaTime
	protected float errorMargin = 7;
	protected float groundHeight = -30;
	
	protected static KeyCode keyCodeForward		= KeyCode.W;
	protected static KeyCode keyCodeBack		= KeyCode.S;
	protected static KeyCode keyCodeLeft		= KeyCode.A;
	protected static KeyCode keyCodeRight		= KeyCode.D;
	protected static KeyCode keyCodeJump		= KeyCode.Space;
	protected static KeyCode keyCodeReload		= KeyCode.R;
	protected static KeyCode keyCodeUse			= KeyCode.E;
	protected static KeyCode keyCodeSpecial		= KeyCode.Q;

	
	// Use this for initialization
	void Start () { // Called when space in the scene is first entered
		groundLayer = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Usable")); // Sets the layers that count as ground
		// With the default radius of 15 this is about 5, so ground rays start 5 units above the
		// position and wall rays start 5 units behind it.
		errorMargin = radius * 0.334f; // Magnifies the error correction for variance in angles
	}
	
	public float GetCurrentSpeed() {
		return velocityMagnitude;
	}
	
	public Vector3 GetVelocity() {
		return velocity;
	}
	
	public float GetHorizontalVelocity() {
		return new Vector3(velocity.x, 0, velocity.z).magnitude;
	}
	
	public bool IsTouchingGround() {
		return touchingGround;
	}
	
	// Update is called once per frame
	void Update () { // Calls the movement function once per frame
		
		// Also written to the field because ClampToGround reads t for its snap distance instead of
		// taking a parameter.
		t = Time.deltaTime;
		
		GetInput();
		RunMovement(t);	
		
		// Quick scene reset
		if (Input.GetKeyDown(KeyCode.F6)) 
			Application.LoadLevel(Application.loadedLevel);
	}
	
	protected void RunMovement(float t) { // The main movement function
		
		// A zero step (for example while paused) skips the whole update, so velocity and grounding
		// stay frozen.
		if (t > 0f) {
			GetGroundHeight(); // Raycasts several rays beneath the player regardless of input to create a margin for error
			
			if (touchingGround) { // On ground
				// At 30 frames per second t is about 0.033, so about 10% of velocity is lost each
				// frame; a step longer than 1/3 second stops the player.
				velocity *= Mathf.Clamp01(1f - (t*3f)); // Gradiently decaying control over movement (friction)
				
				AddVelocityFromKeys(t); // Key input will add the director vector to the player's velocity
				float vm = velocity.magnitude; // Velocity magnitude
				
				// The second key push shrinks as speed rises: at half speed it adds half a push
				// again, at or above speed it adds nothing, so speed levels off near the speed
				// field rather than growing without limit.
				if (forwardPressed || backwardPressed || leftPressed || rightPressed)  { // Speedy "resharpening" of control (Dampens some of the "ffriction" if user is pushing keys)					
					if (vm < speed)
						AddVelocityFromKeys(t * (1f-(vm/speed))); 	
				}
				else
					velocity *= Mathf.Clamp01(1 - (t*5f));  // Sudden "brakes" if the player is not pressing keys
				
			}
			else { // In the air
				velocity.y += gravity * t;
			}
		
			// Read back by ClampToGround as the snap distance, so it has to be set before the
			// clamps run.
			velocityMagnitude = velocity.magnitude;
		
			Vector3 velocityT = velocity * t; // Adjusted for framerate (constant movement at all framerates)
			
			// Walls are clamped first, so the ground clamp works on the horizontally trimmed step.
			ClampToWalls(ref velocityT); // Wall colision adjustment to velocity
			ClampToGround(ref velocityT); // Ground collision adjustment to velocity
		
			transform.position += velocityT;  // Moves the player by the newly adjusted velocity
		}
		
	}
	
	// Casts an adaptive margin of error
	protected void GetGroundHeight() { // Creates a "sloppy" collider by raycasting down several rays; the highest one will become the effective ground level
		
		// -30 is the floor used when no ray hits, so with no ground under the player they fall
		// until their bottom reaches -30.
		groundHeight = -30;
		// Five rays, one at the centre and four a quarter radius out along the axes; the highest
		// hit wins, so a small hole under the centre does not drop the player.
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + errorMargin, transform.position.z), Vector3.down, out raycastHit, 8000f, groundLayer)) {
			if (raycastHit.point.y > groundHeight)
				groundHeight = raycastHit.point.y;
		}
		if (Physics.Raycast(new Vector3(transform.position.x + (radius / 4f), transform.position.y + errorMargin, transform.position.z), Vector3.down, out raycastHit, 8000f, groundLayer)) {
			if (raycastHit.point.y > groundHeight)
				groundHeight = raycastHit.point.y;
		}
		if (Physics.Raycast(new Vector3(transform.position.x - (radius / 4f), transform.position.y + errorMargin, transform.position.z), Vector3.down, out raycastHit, 8000f, groundLayer)) {
			if (raycastHit.point.y > groundHeight)
				groundHeight = raycastHit.point.y;
		}
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + errorMargin, transform.position.z + (radius / 4f)), Vector3.down, out raycastHit, 8000f, groundLayer)) {
			if (raycastHit.point.y > groundHeight)
				groundHeight = raycastHit.point.y;
		}
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + errorMargin, transform.position.z - (radius / 4f)), Vector3.down, out raycastHit, 8000f, groundLayer)) {
			if (raycastHit.point.y > groundHeight)
				groundHeight = raycastHit.point.y;
		}
		
	}
	
	// Calculates correct velocity to not clip the wall in that direction, including an adaptive margin of error
	protected bool ClampDirectionToWall(Vector3 direction, Vector3 offset, ref Vector3 velocityT, float vTMagnitude) { // Shoots a ray in the given direction, including for specific placements of origins for rays to increase collision detection accuracy, then adjust the velocity according to the new distance from the wall
		// Front
		if (Physics.Raycast(new Vector3(transform.position.x + offset.x + velocityT.x, transform.position.y + .1f + offset.y + velocityT.y, transform.position.z + offset.z + velocityT.z) - errorMargin*1*direction, direction, out raycastHit, radius + errorMargin*2 + vTMagnitude*2, groundLayer)) { // Extends the length of the ray to detect wider angles
			// A negative value means the wall would be nearer than radius after this step; adding
			// it along the direction pulls the step back by that overlap.
			float dir0 = raycastHit.distance - radius;
			if (dir0 < 0) {
				velocityT += dir0*direction;
				// Returns on the first height that needs a clamp; the higher rays are only tried
				// when the lower ones leave the step alone.
				return true;
			}
		}
		// Mid
		if (Physics.Raycast(new Vector3(transform.position.x + offset.x + velocityT.x, transform.position.y + .6f + offset.y + velocityT.y, transform.position.z + offset.z + velocityT.z) - errorMargin*1*direction, direction, out raycastHit, radius + errorMargin*2 + vTMagnitude*2, groundLayer)) {
			float dir1 = raycastHit.distance - radius;
			if (dir1 < 0) {
				velocityT += dir1*direction;
				return true;
			}
		}	
		// Top
		if (Physics.Raycast(new Vector3(transform.position.x + offset.x + velocityT.x, transform.position.y + 1.1f + offset.y + velocityT.y, transform.position.z + offset.z + velocityT.z) - errorMargin*1*direction, direction, out raycastHit, radius + errorMargin*2 + vTMagnitude*2, groundLayer)) {
			float dir2 = raycastHit.distance - radius;
			if (dir2 < 0) {
				velocityT += dir2*direction;
				return true;
			}
		}
		
		return false;
	}
	
	// Fixes magnitude of the velocity to ensure not clipping the wall directional, accounting for the margin of error with specific offsets for rays
	protected void ClampToWalls(ref Vector3 velocityT) {
		// Taken before any clamping, so every ray in this frame uses the same extra length even
		// after an earlier ray has shortened the step.
		float vTMagnitude = velocityT.magnitude; // Adapative margin of error
	
		// Each axis is tested only in the direction of travel, with three rays 0.3 apart sideways;
		// any ray that clamps also zeroes that axis of the stored velocity so the push does not
		// build up against the wall.
		if (velocityT.z > 0) { // North
			if (ClampDirectionToWall(Vector3.forward, -Vector3.right*0.3f, ref velocityT, vTMagnitude))
				velocity.z = 0;
			if (ClampDirectionToWall(Vector3.forward, Vector3.zero, ref velocityT, vTMagnitude))
				velocity.z = 0;
			if (ClampDirectionToWall(Vector3.forward, +Vector3.right*0.3f, ref velocityT, vTMagnitude))
				velocity.z = 0;
		}
		else if (velocityT.z < 0) { // South
			if (ClampDirectionToWall(-Vector3.forward, +Vector3.right*0.3f, ref velocityT, vTMagnitude))
				velocity.z = 0;	
			if (ClampDirectionToWall(-Vector3.forward, Vector3.zero, ref velocityT, vTMagnitude))
				velocity.z = 0;
			if (ClampDirectionToWall(-Vector3.forward, -Vector3.right*0.3f, ref velocityT, vTMagnitude))
				velocity.z = 0;
		}
		
		if (velocityT.x > 0) { // East
			if (ClampDirectionToWall(Vector3.right, +Vector3.forward*0.3f, ref velocityT, vTMagnitude))
				velocity.x = 0;	
			if (ClampDirectionToWall(Vector3.right, Vector3.zero, ref velocityT, vTMagnitude))
				velocity.x = 0;
			if (ClampDirectionToWall(Vector3.right, -Vector3.forward*0.3f, ref velocityT, vTMagnitude))
				velocity.x = 0;
		}
		else if (velocityT.x < 0) { //West
			if (ClampDirectionToWall(-Vector3.right, +Vector3.forward*0.3f, ref velocityT, vTMagnitude))
				velocity.x = 0;	
			if (ClampDirectionToWall(-Vector3.right, Vector3.zero, ref velocityT, vTMagnitude))
				velocity.x = 0;
			if (ClampDirectionToWall(-Vector3.right, -Vector3.forward*0.3f, ref velocityT, vTMagnitude))
				velocity.x = 0;
		}
	}
	
	protected void Land() { // Called once the player is grounded all the way
		touchingGround =  true;
		landTime = Time.time;
	}
	
	// Adjusts the ability for the player character to fall
	protected void ClampToGround(ref Vector3 velocityT) {
		float colliderBottom = transform.position.y-(height/2);
		float deltaHeight = colliderBottom + velocityT.y - groundHeight;
		
		if (deltaHeight > 0) {
			// Snaps down only when the step falls by less than 70 and the gap is under half a
			// frame of travel at the current speed; a faster fall or a larger gap counts as
			// airborne.
			if (velocityT.y <= 0 && velocityT.y > -70 && (colliderBottom - groundHeight) < (velocityMagnitude * t * .5f)) { // If the player is falling or standing still, but close to the ground, snap the player to the ground
				velocityT.y = groundHeight - colliderBottom;
				if (!touchingGround) // Official method to set the player on the ground if it was not already grounded
					Land();
			}
			else { // Normal falling; defense against continuously adding gravity
				touchingGround = false;
			}
		}
		else if (deltaHeight < 0) { // Snap to ground immediately if the floor is higher than the player
			velocityT.y = groundHeight - colliderBottom;
			// Clears the fall speed stored by gravity so it does not keep building up while
			// standing.
			velocity.y = 0;
			
			if (!touchingGround) // Official method to set the player on the ground if it was not already grounded
				Land();
		}
	}
	
	// Increments velocity by keys
	protected void AddVelocityFromKeys(float t) {
		// Looked up every call and used without a null check, so this object must also carry a
		// Player component.
		if (GetComponent<Player>().IsDowned) // Downed
			return;
		
		// Opposite keys cancel out, and diagonals add two full pushes, so diagonal movement
		// accelerates faster than straight movement.
		if (forwardPressed && !backwardPressed)
			velocity += transform.TransformDirection(Vector3.forward) * speed * t * 3;
		else if (backwardPressed && !forwardPressed)
			velocity += transform.TransformDirection(Vector3.back) * speed * t * 3;
		if (rightPressed && !leftPressed)
			velocity += transform.TransformDirection(Vector3.right) * speed * t * 3;
		else if (leftPressed && !rightPressed)
			velocity += transform.TransformDirection(Vector3.left) * speed * t * 3;
	}
	
	protected void JumpPressed() {
		if (touchingGround) velocity.y = jumpSpeed;
	}
	
	protected void ReloadPressed() {
	}
	
	protected void UsePressed() {
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out raycastHit, 3f, 1 << LayerMask.NameToLayer("Usable"))) raycastHit.collider.SendMessage("Use");
	}
	
	protected void SpecialPressed() {
		Player player = GetComponent<Player>();
		if (player.knives > 0) {
			player.knives--;
			ProjectileController.LaunchKnife(Camera.main.transform.position, Camera.main.transform.forward * player.knifeSpeed);
		}
	}
	
	protected void FirePrimaryPressed() {
		GetComponent<Player>().pistol.Fire();
	}
	
	protected void FireSecondaryPressed() {
	}
	
	protected void FireTertiaryPressed() {
		GetComponent<Player>().shovel.Fire();
	}
	
	public void KnockBack(Vector3 velocity) {
		// Clears grounding so this frame uses gravity instead of friction; the 1 added to y lifts
		// the player so the ground snap does not catch them at once.
		touchingGround = false;
		velocity.y += 1;
		this.velocity += velocity;
	}
	
	// Recognizes input
	protected void GetInput() {
		
		// The previous frame's state is saved before reading new key events, so "pressed and not
		// was" means the key went down this frame.
		wasForwardPressed = forwardPressed;
		wasBackwardPressed = backwardPressed;
		wasLeftPressed = leftPressed;
		wasRightPressed = rightPressed;
		wasJumpPressed = jumpPressed;
		wasReloadPressed = reloadPressed;
		wasUsePressed = usePressed;
		wasSpecialPressed = specialPressed;
		wasFirePrimaryPressed = firePrimaryPressed;
		wasFireSecondaryPressed = fireSecondaryPressed;
		wasFireTertiaryPressed = fireTertiaryPressed;
	
		// The state is kept from down and up events instead of GetKey, so a release missed while
		// the window has no focus leaves a key held.
		if (Input.GetKeyDown(keyCodeForward))  forwardPressed = true;
		if (Input.GetKeyUp(keyCodeForward))    forwardPressed = false;
		if (Input.GetKeyDown(keyCodeBack))     backwardPressed = true;
		if (Input.GetKeyUp(keyCodeBack))       backwardPressed = false;
		if (Input.GetKeyDown(keyCodeLeft))     leftPressed = true;  // Regular key controls
		if (Input.GetKeyUp(keyCodeLeft))       leftPressed = false;
		if (Input.GetKeyDown(keyCodeRight))    rightPressed = true;
		if (Input.GetKeyUp(keyCodeRight))      rightPressed = false;
				
		if (Input.GetKeyDown(keyCodeJump))     jumpPressed = true;
		if (Input.GetKeyUp(keyCodeJump))     { jumpPressed = false; jumpHolding = false; }
		if (Input.GetKeyDown(keyCodeReload))   reloadPressed = true;
		if (Input.GetKeyUp(keyCodeReload))     reloadPressed = false;
		if (Input.GetKeyDown(keyCodeUse))      usePressed = true;
		if (Input.GetKeyUp(keyCodeUse))        usePressed = false;
		if (Input.GetKeyDown(keyCodeSpecial))  specialPressed = true;
		if (Input.GetKeyUp(keyCodeSpecial))    specialPressed = false;
		
		if (Input.GetButtonDown("Fire1"))       firePrimaryPressed = true;
		if (Input.GetButtonUp("Fire1"))       firePrimaryPressed = false;
		if (Input.GetButtonDown("Fire2"))       fireSecondaryPressed = true;
		if (Input.GetButtonUp("Fire2"))       fireSecondaryPressed = false;
		if (Input.GetButtonDown("Fire3"))       fireTertiaryPressed = true;
		if (Input.GetButtonUp("Fire3"))       fireTertiaryPressed = false;
		
		
		if (reloadPressed && !wasReloadPressed) // Reload key was pressed this frame
			ReloadPressed();
		if (usePressed && !wasUsePressed) // The "Use" key was pressed this frame
			UsePressed();
			
		// Both jump checks fire every frame while jumpHolding is set; otherwise they fire only on
		// the frame the key goes down.
		if ((jumpHolding || !wasFireSecondaryPressed) && fireSecondaryPressed)
			JumpPressed();
		if ((jumpHolding || !wasJumpPressed) && jumpPressed)
			JumpPressed();
		if (specialPressed && !wasSpecialPressed) // The special key was pressed this frame
			SpecialPressed();
		if (firePrimaryPressed && !wasFirePrimaryPressed)
			FirePrimaryPressed();
		if (fireSecondaryPressed && !wasFireSecondaryPressed)
			FireSecondaryPressed();
		if (fireTertiaryPressed && !wasFireTertiaryPressed)
			FireTertiaryPressed();
		
		FaceMousPoint();
	}
	
	protected void FaceMousPoint() {
					
	}
}
