/*
 * Pans an orthographic camera while on-screen direction buttons are held, and eases its size
 * between two zoom limits. Start wires each CameraHelper's press and release to a flag setter
 * here, so each flag stays true from pointer down to pointer up. Update moves a 0–1 zoom slider
 * toward its target. LateUpdate turns that slider into orthographicSize and moves the ct transform
 * for each set flag, stopping at the borders. ZoomIn and ZoomOut only pick the target; the easing
 * happens frame by frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    #region Movement
    //Backing Fields
    private bool moveLeft;
    private bool moveRight;
    private bool moveUp;
    private bool moveDown;
    #endregion

    #region Helpers
    [SerializeField] private CameraHelper BmoveUp;
    [SerializeField] private CameraHelper BmoveDown;
    [SerializeField] private CameraHelper BmoveLeft;
    [SerializeField] private CameraHelper BmoveRight;
    #endregion

    //private backing fields
    [SerializeField] private Camera TARGET;
    [SerializeField] private Transform ct;
    [SerializeField] private float zoomSpeed;

    [SerializeField] private float max_zoom;
    [SerializeField] private float min_zoom;

    private const float ZOOM_MAX_FLOAT = 1;

    private const float ZOOM_MIN_FLOAT = 0;

    /// <summary>
    /// Interpolation factor between min_zoom (at 0) and max_zoom (at 1); the clamps in Update keep
    /// it in that range.
    /// </summary>
    private float zoom_slider;

    private float zoom_target;

    /// <summary>
    /// True while the slider is still travelling toward zoom_target; cleared once it reaches an
    /// end.
    /// </summary>
    private bool zoom;

    private bool applyZoom;

    #region Boundaries
    //Backing Fields
    [SerializeField] private float movementSpeed;

    [SerializeField] private float leftBorder;
    [SerializeField] private float rightBorder;
    [SerializeField] private float topBorder;
    [SerializeField] private float bottomBorder;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        zoom_slider = ZOOM_MIN_FLOAT;
        zoom_target = ZOOM_MIN_FLOAT;
        // Starting with zoom on and a target of 0 makes the first frames settle the camera at
        // min_zoom.
        zoom = true;
        applyZoom = false;

        BmoveLeft.Initialize(BDOWN_MoveLeft, BUP_MoveLeft);
        BmoveRight.Initialize(BDOWN_MoveRight, BUP_MoveRight);
        BmoveUp.Initialize(BDOWN_MoveUp, BUP_MoveUp);
        BmoveDown.Initialize(BDOWN_MoveDown, BUP_MoveDown);
    }

    // Update is called once per frame
    void Update()
    {

        if(zoom)
        {
            if(zoom_target == ZOOM_MAX_FLOAT)
            {
                // Example: a zoomSpeed of 2 moves the slider from 0 to 1 in half a second, and any
                // overshoot is clamped to 1.
                zoom_slider += Time.deltaTime * zoomSpeed;

                if (zoom_slider >ZOOM_MAX_FLOAT)
                {
                    zoom_slider  = ZOOM_MAX_FLOAT;
                    zoom = false;
                }
            }
            else if (zoom_target == ZOOM_MIN_FLOAT)
            {
                zoom_slider -= Time.deltaTime * zoomSpeed;

                if (zoom_slider < ZOOM_MIN_FLOAT)
                {
                    zoom_slider  = ZOOM_MIN_FLOAT;
                    zoom = false;
                }
            }
            // Set on every frame the slider moves, including the clamping frame, so LateUpdate
            // applies the final value.
            applyZoom = true;
        }
    }

    private void LateUpdate()
    {
        if(applyZoom)
        {
            // Lerp maps the slider linearly; for example, min_zoom 3, max_zoom 9 and slider 0.5
            // give a size of 6.
            TARGET.orthographicSize = Mathf.Lerp(min_zoom, max_zoom, zoom_slider);

            applyZoom = false;
        }
        #region Directional Support
        if (moveLeft)
        {
            Vector3 currentPosition = ct.position;

            // The border check comes before the step, so the camera can end up one step past a
            // border. At the border the flag is cleared, and motion in that direction then needs a
            // new press.
            if (currentPosition.x > leftBorder)
            {
                ct.Translate(-ct.right * movementSpeed * Time.deltaTime);
            }
            else
            {
                moveLeft = false;
            }
        }

        if (moveRight)
        {
            Vector3 currentPosition = ct.position;

            if(currentPosition.x < rightBorder)
            {
                ct.Translate(ct.right * movementSpeed * Time.deltaTime);
            }
            else
            {
                moveRight = false;
            }
        }

        if (moveUp)
        {
            Vector3 currentPosition = ct.position;

            if (currentPosition.y < topBorder)
            {
                ct.Translate(ct.up * movementSpeed * Time.deltaTime);
            }
            else
            {
                moveUp = false;
            }
        }

        if (moveDown)
        {
            if(ct.position.y > bottomBorder)
            {
                ct.Translate(-ct.up * movementSpeed * Time.deltaTime);
            }
            else
            {
                moveDown = false;
            }
        }
        #endregion
    }

    public void BUP_MoveLeft()
    {
        moveLeft = false;
    }

    public void BUP_MoveRight()
    {
        moveRight = false;
    }

    public void BUP_MoveUp()
    {
        moveUp = false;
    }
    public void BUP_MoveDown()
    {
        moveDown = false;
    }

    public void BDOWN_MoveLeft()
    {
        moveLeft = true;
    }

    public void BDOWN_MoveRight()
    {
        moveRight = true;
    }

    public void BDOWN_MoveUp()
    {
        moveUp = true;
    }
    public void BDOWN_MoveDown()
    {
        moveDown = true;
    }

    public void ZoomOut()
    {
        zoom = true;
        zoom_target = ZOOM_MAX_FLOAT;

    }
    
    public void ZoomIn()
    {
        zoom = true;
        zoom_target = ZOOM_MIN_FLOAT;
    }
}
