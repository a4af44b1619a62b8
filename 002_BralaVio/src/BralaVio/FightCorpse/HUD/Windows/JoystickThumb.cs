/*
 * Draggable thumb of a virtual joystick that follows one touch, stays within a radius of its
 * parent's origin, and exposes a normalised direction in position. OnPress starts or stops
 * tracking, saving the centre and the touch id on press. Update moves the thumb to that touch each
 * frame while pressed and canMove is set. Release snaps it back to the centre and zeroes position.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class JoystickThumb : MonoBehaviour
    {
        private Plane mPlane;
        private Vector3 mLastPos; // current drag position

        private UIPanel mPanel; // panel to be dragged    

        Vector3 center;// the center position of the joystick
        public Vector2 position;// the current position(base on value is (-1,-1)- (1,1)...)   
        public float radius = 2f;// the radius of the joystick(base on thumb's scale)
        public Vector3 scale = Vector3.one;// the scale of the joystick
        public bool mPressed = false; // if the joystick is touched
        public bool canMove = true;

        private int currentTouchID = 0;

        public ButtonPressDelegateEvent OnJoystickPressDelegateEvent;
        private UISprite thumbSprite;


        Color _thumbColor = new Color(1, 0.42745098f, 0.05882353f);

        private void Start()
        {
            // Without a main camera thumbSprite is never fetched, so OnPress returns early and the
            // thumb never responds.
            if (Camera.main == null)
            {
                return;
            }

            mLastPos = Vector3.zero;
            thumbSprite = this.GetComponent<UISprite>();
        }

        public Color ThumbColor
        {
            get
            {
                return _thumbColor;
            }
            set
            {
                _thumbColor = value;
            }
        }
        public void OnPress(bool pressed)
        {
            if (thumbSprite == null)
            {
                return;
            }
            // Press changes are ignored while the component is disabled or its object is inactive.
            if (base.enabled && NGUITools.GetActive(base.gameObject))
            {
                mPressed = pressed;

                if (mPressed)
                {
                    center = this.transform.localPosition;
                    thumbSprite.color = _thumbColor;
                    // The touch id is kept so Update follows the finger that started the press
                    // even if other touches arrive.
                    currentTouchID = UICamera.currentTouchID;
                }
                else
                {
                    thumbSprite.color = Color.white;
                    this.transform.localPosition = this.center;
                    this.position = Vector2.zero;
                }

                if (OnJoystickPressDelegateEvent != null)
                {
                    OnJoystickPressDelegateEvent(pressed);
                }
            }
        }

        private void Update()
        {
            if (mPressed && canMove)
            {
                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.GetTouch(currentTouchID).pos);
                mLastPos = ray.GetPoint(0);
                mLastPos.z = 0;
                this.transform.position = mLastPos;

                float magnitude;
                magnitude = this.transform.localPosition.magnitude;

                // Magnitude is measured from the parent's origin, not from center.
                if (magnitude > 0)
                {
                    if (magnitude > this.radius)
                    {
                        // Example: radius 2 and local (3,4,0) with magnitude 5 clamp to
                        // (1.2,1.6,0); with center at zero, position becomes (0.6,0.8).
                        this.transform.localPosition = Vector3.ClampMagnitude(this.transform.localPosition, this.radius);
                    }
                    this.position = new Vector2((this.transform.localPosition.x - this.center.x) / this.radius, (this.transform.localPosition.y - this.center.y) / this.radius);
                }
                else
                {
                    // A thumb exactly on the origin reports no direction.
                    this.position = Vector2.zero;
                }
            }
        }
    }
}
