/*
 * Drives the player ball with a Rigidbody. Awake applies the selected item's stats, and Update
 * reads input into the tilt vector and the _jump flag while making the body kinematic during
 * pause. FixedUpdate turns these into forces and a jump, then LateUpdate spins the mesh in
 * proportion to the distance it moved. Collisions with Ground or Obstacle tags set the grounded
 * flag that gates jumping and speed limits.
 */
using System;
using CnControls;
using sk.mimevia.rywo.player;
using UnityEngine;
using UnityEngine.EventSystems;

namespace sk.mimevia.rywo
{
    public class RollBall : MonoBehaviour
    {
        public float speed;
        public Material[] Materials;
        public float JumpForce;
        public float MaxSpeed;
        public GameObject GroundHitSprite;
        /// <summary>
        /// Set in Start to the circumference, which LateUpdate uses to convert distance travelled
        /// into degrees of spin.
        /// </summary>
        private float circ;
        private Vector3 previousPosition;
        /// <summary>
        /// Set true by touching a Ground or Obstacle collider; in this class it is set false only
        /// when a jump fires.
        /// </summary>
        public bool isGrouned;
        private Vector3 tilt = Vector3.zero;
        private Rigidbody rb;
        private float ballJumpBonus = 1f;
        private float ballSpeedBonus = 1f;
        AudioSource jumpSound;
        /// <summary>
        /// Jump cooldown in seconds: set to 0.3 by a jump, counted down in Update and clamped at 0,
        /// and Jump fires only when it is exactly 0.
        /// </summary>
        private float jumpTime = 0f;

        private void Awake() {
            try {
                // If no entry matches or the Materials index is out of range, the exception skips
                // to the fallback block, so the ball still gets usable stats.
                ItemData item = ItemDataHandler.Items.Find(x => x.Id == GameController.controller.ActualItemSelected);
                ballJumpBonus = item.PlusJump;
                ballSpeedBonus = item.PlusSpeed;
                
                this.GetComponent<MeshRenderer>().material = this.Materials[GameController.controller.ActualItemSelected];
                // Awake runs before Start, so the scaled size is what Start's collider bounds (and
                // so circ) reflect; Size 0.6 for BallGolf shrinks the ball to 60%.
                this.transform.localScale = this.transform.localScale * item.Size;
                MaxSpeed = item.MaxSpeed;
            }
            catch(Exception) {
                ballJumpBonus = 0.85f;
                ballSpeedBonus = 0.85f;
                
                this.GetComponent<MeshRenderer>().material = this.Materials[0];
                this.transform.localScale = this.transform.localScale * 1f;
                MaxSpeed = 25f;
            }
        }

        private void Start() {
            // Circumference is 2π times the collider's x extent, its world radius: a radius of 0.5
            // gives about 3.14.
            circ = Mathf.PI * 2f * GetComponent<Collider>().bounds.extents.x;
            previousPosition = transform.position;
            isGrouned = false;
            rb = GetComponent<Rigidbody>();
            jumpSound = GetComponent<AudioSource>();            
        }
        private bool _jump;
        public GameObject TEXT;

        private void Update() {
            // Making the body kinematic freezes it in place while paused; the early return also
            // stops the cooldown and input reading until play resumes.
            if (GameController.controller.IsGamePaused()) {
                if (!rb.isKinematic) {
                    rb.isKinematic = true;
                }
                return;
            } else {
                if (rb.isKinematic)
                {
                    rb.isKinematic = false;
                }
            }

            jumpTime -= Time.deltaTime;
            if (jumpTime < 0) jumpTime = 0;

            // In joystick mode the on-screen fire button asks for the jump.
            if (GameController.controller.PlayerData.UseJoystick) {
                if (CnInputManager.GetButtonDown("Jump")) {
                    _jump = true;
                }
                tilt.x = CnInputManager.GetAxis("Horizontal");
                tilt.z = CnInputManager.GetAxis("Vertical");
            }
            else {
                // The jump request is only latched here and consumed in FixedUpdate, so a press
                // between physics steps is not lost; held Fire1 or Jump keep re-latching it every
                // frame.
                if (Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") || Input.GetButton("Jump")) {
                    _jump = true;
                }
                // Device tilt is doubled and added to the virtual axis, so either source alone can
                // steer.
                tilt.x = Input.acceleration.x * 2f + UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
                tilt.z = Input.acceleration.y * 2f + UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            }
        }

        private void FixedUpdate()
        {
            Move();
            Jump();
        }

        private void Move()
        {
            // Force is added while below MaxSpeed or while airborne. Grounded and at or above the
            // cap, velocity is clamped, keeping its direction. With speed 10, ballSpeedBonus 0.85
            // and tilt.x 1, the ground push is 8.5 and the airborne push is 2.125.
            if (rb.velocity.magnitude < MaxSpeed || !isGrouned) {

                if (isGrouned) {
                    rb.AddForce(tilt * (speed*ballSpeedBonus), ForceMode.Force);
                }
                else {
                    rb.AddForce(tilt * (speed * ballSpeedBonus) / 4f);
                }
            }
            else {
                rb.velocity = Vector3.ClampMagnitude(rb.velocity, MaxSpeed);
            }
        }

        private void Jump() {

            if (_jump == true) {
                // Three gates apply: the ball is grounded, the pointer is not over a UI element,
                // and the cooldown has ended. A request that fails any gate is still cleared
                // below, not retried.
                if (isGrouned && EventSystem.current.IsPointerOverGameObject() == false && jumpTime == 0) {

                    // Impulse is JumpForce × item PlusJump × skill factor: JumpForce 10 with
                    // BallTenis (1.1) and a factor of 1 gives an upward impulse of 11.
                    rb.AddForce(Vector3.up * (JumpForce * ballJumpBonus * GameController.controller.GetSkillJump()), ForceMode.Impulse);
                    isGrouned = false;
                    GameController.controller.AddJump();
                    jumpTime = 0.3f;
                    if (GameController.controller.PlayerData.SoundEnabled) {
                        jumpSound.Play();
                    }
                }
                _jump = false;
            }
        }

        private void LateUpdate()
        {
            if(GameController.controller.GameStatus == (int)GameController.ENUM_GAME_STATUS.PLAY) { 
                var vector = transform.position - previousPosition;
                vector = new Vector3(vector.z, 0f, -vector.x);
                // The spin axis (z, 0, −x) is perpendicular to the horizontal displacement, and
                // the angle is distance ÷ circ × 360. Moving 1 unit along +x with circ 3.14
                // rotates about 115 degrees negatively around world z. previousPosition only
                // advances during PLAY, so the first frame back covers all movement since.
                transform.Rotate(vector / circ * 360f, Space.World);
                previousPosition = transform.position;
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            // Ground and Obstacle both count as footing for jumping.
            if (collision.collider.tag == "Ground" || collision.collider.tag == "Obstacle")
            {
                {
                    if (isGrouned == false)
                        {
                        isGrouned = true;
                        }
                }
            }
        }
    }
}
