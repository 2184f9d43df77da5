/*
 * Simulates liquid in a tilting rectangle whose corners sit just outside the camera view. Each
 * physics step turns the object toward the accelerometer's gravity direction and recomputes the
 * waterline. relativeSpace (0..1) is the shared state: Filling raises or drains it every frame,
 * FixedUpdate turns it into an area, and UpdateLiquid finds the waterline height enclosing that
 * area. That height sets bandwidth, which drives the next frame's outflow. Start must run
 * InitSounds and InitCorners before Fill, because Fill plays an added AudioSource and the level
 * needs maxSpace.
 */
using UnityEngine;


public class Drink : MonoBehaviour {

    public SpriteRenderer drinkRenderer;
    public Transform LeftBordToCreate;
    public Transform RightBordToCreate;

    public Transform waterline;
    public Camera cam;

    /// <summary>
    /// InitCorners moves these to the camera's edges, so their positions in the prefab are
    /// overwritten.
    /// </summary>
    [SerializeField]
    Transform pointLeftBottom, pointRightBottom, pointRightTop, pointLeftTop;

    [System.Serializable]
    public class Things
    {
        public GameObject prefab;
        [HideInInspector]
        public GameObject thing;
    }

    /// <summary>
    /// One node of a circular list of the four corners, so left and right walk around the rectangle
    /// from any corner.
    /// </summary>
    public class CornerPoint
    {
        public Transform point;
        public CornerPoint left;
        public CornerPoint right;

        public CornerPoint(Transform point)
        {
            this.point = point;
        }
    }

    /// <summary>
    /// Indexed left-bottom, right-bottom, right-top, left-top; UpdateLiquid treats indices 2 and 3
    /// as the top corners that liquid pours over.
    /// </summary>
    CornerPoint[] points;
    float width, height;
    /// <summary>
    /// Rectangle area (width * height); space is relativeSpace times this, so relativeSpace 1 means
    /// a full rectangle.
    /// </summary>
    float maxSpace;
    float space;

    [Range(0f, 1f)]
    public float relativeSpace;

    bool isFilling;
    /// <summary>
    /// Set so a fill from empty reaches 0.8 in the length of inSound, e.g. a 2 s clip gives 0.4 per
    /// second.
    /// </summary>
    float fillRate;

    /// <summary>
    /// 0..1 position of the waterline between the two top corners; 0 means nothing pours out.
    /// </summary>
    float bandwidth;
    float outflowRate;
    public bool isEmpty;

    public AudioClip inSound;
    AudioSource inAudioSource;

    public AudioClip outSound;
    AudioSource outAudioSource;

    AudioSource shakeAudioSource;
    public AudioClip bubblesSound;
    public AudioClip shakeSound;

    public AudioClip thingsSound;
    public Things[] things;
    float timer;

    float accelerometerUpdateInterval = 1.0f / 60.0f;
    float lowPassKernelWidthInSeconds = 1.0f;
    float shakeDetectionThreshold = 2.0f;
    /// <summary>
    /// Fraction the low-pass average moves toward each reading, 1/60 with the defaults.
    /// </summary>
    float lowPassFilterFactor;
    Vector3 lowPassValue = Vector3.zero;
            Vector3 acceleration;
    Vector3 deltaAcceleration;
    bool isShaked;

    float angleVelocity;

    public bool addedScores;
    /// <summary>
    /// Set while the drink holds liquid and any Thing exists in the scene; it lowers the score for
    /// that drink from 3 to 1.
    /// </summary>
    bool isC_thing;

    void Start()
    {
        InitSounds();
        InitCorners();


        fillRate = 0.8f / inSound.length;
        outflowRate = 0.5f;

        relativeSpace = 0f;
        space = relativeSpace * maxSpace;

        isFilling = false;
        isEmpty = false;
        Fill();

        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // Squared so UpdateShaking can compare against sqrMagnitude without a square root; the
        // default 2.0 becomes 4.0.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        // Seeding the average with the current reading keeps the first frames from looking like a
        // shake against a zero average.
        lowPassValue = Input.acceleration;
    }

    void Update()
    {

        // Runs before Filling so the refill check sees this frame's shake result.
        UpdateShaking();
        Filling();
        UpdateSrc();
    }


    void FixedUpdate()
    {
        // Filling changes relativeSpace in Update, so the area is refreshed here before the
        // waterline is placed.
        space = relativeSpace * maxSpace;
        UpdateAcceleration();
        UpdateLiquid();
    }

    void UpdateAcceleration()
    {
        Vector2 dir = new Vector2(Input.acceleration.x, Input.acceleration.y).normalized;
        // Signed angle from straight down to the device's gravity in the screen plane; e.g. dir
        // (1,0) gives 90 * Sign(-1) = -90.
        float target_angle = Vector2.Angle(Vector2.down, dir) * Mathf.Sign(-dir.x);
        // Eases toward the target over about 0.1 s, so sensor noise does not jerk the rectangle.
        target_angle = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, target_angle,
                                             ref angleVelocity, 0.1f, Mathf.Infinity, Time.fixedDeltaTime);

        transform.rotation = Quaternion.Euler(0f, 0f, target_angle);
    }

    void UpdateShaking()
    {
        acceleration = Input.acceleration;
        // Exponential moving average; deltaAcceleration is the quick change above it, and a large
        // enough jolt counts as a shake.
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        deltaAcceleration = acceleration - lowPassValue;
        isShaked = deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold;

        // Shaking sound
        if (isShaked && !shakeAudioSource.isPlaying && relativeSpace > 0.3f)
        {
            shakeAudioSource.Play();
        }
    }

    void UpdateLiquid()
    {
        int lowestPointIndex = 0;
        // The lowest corner (smallest y) is where the liquid starts.
        for (int i = 1; i < 4; i++)
        {
            if (points[i].point.position.y < points[lowestPointIndex].point.position.y)
            {
                lowestPointIndex = i;
            }
        }
        // Ordered upward from the lowest corner: its lower neighbour, its higher neighbour, then
        // the opposite corner, reached two steps round the ring.
        Vector3[] pointSeq = new Vector3[4];
        pointSeq[0] = points[lowestPointIndex].point.position;
        if (points[lowestPointIndex].left.point.position.y < points[lowestPointIndex].right.point.position.y)
        {
            pointSeq[1] = points[lowestPointIndex].left.point.position;
            pointSeq[2] = points[lowestPointIndex].right.point.position;
            pointSeq[3] = points[lowestPointIndex].right.right.point.position;
        }
        else
        {
            pointSeq[1] = points[lowestPointIndex].right.point.position;
            pointSeq[2] = points[lowestPointIndex].left.point.position;
            pointSeq[3] = points[lowestPointIndex].left.left.point.position;
        }
        UpdateLiquid(pointSeq);

        // The liquid and waterline sprites are switched on only once a waterline position has been
        // computed.
        if (GetComponent<SpriteRenderer>().enabled == false)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

        if (waterline.GetComponent<SpriteRenderer>().enabled == false)
        {
            waterline.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    void UpdateLiquid(Vector3[] pointSeq)
    {
        // The tilted rectangle is cut at the heights of pointSeq[1] and pointSeq[2] into a bottom
        // triangle (height a, area n1), a band of constant horizontal width c (height b, area n2)
        // and a top triangle equal to the bottom one. c is measured at height a between
        // pointSeq[1] and the point l on the edge from pointSeq[0] to pointSeq[2]. When the
        // rectangle is level, a and n1 are 0, so the first branch is skipped and a partial fill
        // uses the band formula.
        Vector3 center = Vector3.Lerp(pointSeq[0], pointSeq[3], 0.5f);
        float a = Mathf.Abs((pointSeq[1] - pointSeq[0]).y); // height triangle AZ
        float b = Mathf.Abs((pointSeq[2] - pointSeq[0]).y) - a; // height triangle ZB
        Vector3 l = Vector3.Lerp(pointSeq[0], pointSeq[2], a / (a + b)); // Point on AB line
        float c = Mathf.Abs((pointSeq[1] - l).x);
        float n1 = a * c * 0.5f;
        float n2 = b * c;
        if (space < n1)
        {
            float value = space / n1;
            // Triangle area grows with the square of height; e.g. a=2, c=4 gives n1=4, and space=1
            // gives y = sqrt(0.25)*2 = 1.
            float y = Mathf.Sqrt(value) * a;
            Vector3 upDown = new Vector3(center.x, pointSeq[0].y + y, center.z);
            waterline.position = upDown;
        }
        else if (space < n2 + n1)
        {
            float subSpace = space - n1;
            float value = subSpace / n2;
            // In the band area grows linearly, so the height above a is b times the fraction of n2
            // filled.
            float y = value * b + a;
            Vector3 center2 = new Vector3(center.x, pointSeq[0].y + y, center.z);
            waterline.position = center2;
        }
        else
        {
            float subSpace = maxSpace - space;
            float value = subSpace / n1;
            // Measured down from the top corner at height 2a+b, using the empty area left above
            // the liquid.
            float y = a + a + b - Mathf.Sqrt(value) * a;
            Vector3 downUp = new Vector3(center.x, pointSeq[0].y + y, center.z);
            waterline.position = downUp;
        }

        // Keeps the waterline horizontal whatever the rectangle's tilt.
        waterline.rotation = Quaternion.Euler(0f, 0f, 0f);

        // Below both top corners nothing pours and above both the flow is full. Between them it is
        // the fraction of the way from the lower top corner to the higher one; e.g. corners at y 5
        // and 7 with the waterline at 6 give 0.5.
        if (waterline.position.y <= points[2].point.position.y)
        {
            if (waterline.position.y <= points[3].point.position.y)
            {
                bandwidth = 0; // in the drink
            }
            else
            {
                bandwidth = (waterline.position.y - points[3].point.position.y) / (points[2].point.position.y - points[3].point.position.y); // Pour left
            }
        }
        else
        {
            if (waterline.position.y <= points[3].point.position.y)
            {
                bandwidth = (waterline.position.y - points[2].point.position.y) / (points[3].point.position.y - points[2].point.position.y); // Pour right
            }
            else
            {
                bandwidth = 1;
            }
        }
    }


    void Fill()
    {
        // A fill already in progress is not restarted by repeated shakes.
        if (!isFilling)
        {
            isFilling = true;
            // The clip length rounded up, e.g. 2.3 s gives 3, is a time limit in case 0.8 is not
            // reached first.
            timer = Mathf.Ceil(inAudioSource.clip.length);
            inAudioSource.Play();
            inAudioSource.time = 0;
            // Respawns missing things each time a fill starts.
            CheckThings();
        }
    }

    void Filling()
    {
        if (isFilling)
        {
            // 0.8 is the fill cap; because of outflow, the timer can end the fill first.
            if (timer < 0 || relativeSpace > 0.8f)
            {
                inAudioSource.Stop();
                isFilling = false;
                // Bubbles play through shakeAudioSource, whose clip is shakeSound if set,
                // otherwise bubblesSound.
                if (bubblesSound != null && !shakeAudioSource.isPlaying && relativeSpace > 0.4f)
                {
                    shakeAudioSource.Play();
                }
            }
            else
            {
                timer -= Time.deltaTime;
                relativeSpace += Time.deltaTime * fillRate;
                // Bubbles sound
                if (bubblesSound != null && !inAudioSource.isPlaying && !shakeAudioSource.isPlaying && relativeSpace > 0.4f)
                {
                    shakeAudioSource.Play();
                }
            }
            isEmpty = false;
        }
        else if (relativeSpace < 0.05f && !isEmpty)
        {
            isEmpty = true;
        }

        if (bandwidth > 0 && space > 0)
        {
            // The drain rate runs from 0.1 per second just as pouring starts up to 0.5 at
            // bandwidth 1; e.g. bandwidth 0.5 drains 0.3 per second.
            relativeSpace -= (bandwidth * 0.8f + 0.2f) * outflowRate * Time.deltaTime;
            if (relativeSpace < 0)
                relativeSpace = 0;
            if (!outAudioSource.isPlaying)
            {
                outAudioSource.Play();
            }
        }
        else if (outAudioSource.isPlaying)
        {
            // Pause, not Stop, so the looping pour sound picks up where it left off.
            outAudioSource.Pause();
        }

        if (isEmpty)
        {
            if (!GameUI.Instance.shakeText.gameObject.activeSelf)
           	{
                GameUI.Instance.shakeText.gameObject.SetActive(true);
            }
        } else {
            if (GameUI.Instance.shakeText.gameObject.activeSelf)
            {
                GameUI.Instance.shakeText.gameObject.SetActive(false);
            }
        }

        if (isEmpty)
        {
            // addedScores allows one award per emptying; it is cleared only once the drink holds
            // liquid again.
            if (!addedScores)
            {
                GlobalStatsLib.GlobalStats.Scores+=(isC_thing)?1:3;
                addedScores = true;
            }

            // Cleared after the award so the next drink's Thing check starts fresh.
            isC_thing = false;

            // Either a shake or the F key refills; Fill ignores calls while already filling.
            if (isShaked)
            {
                Fill();
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                Fill();
            }
        } else {
            if (!isC_thing && !isEmpty)
            {
                // Searches the scene every frame until a Thing is found, then stops until the
                // drink empties.
                Thing[] checkThings = FindObjectsOfType<Thing>();
                if (checkThings.Length > 0)
                {
                    isC_thing = true;
                }
            }
            addedScores = false;
        }
    }


        public void UpdateSrc()
        {
            // Copies the global mute flag every frame so a toggle applies at once; the null checks
            // skip sources not yet created.
            if (inAudioSource != null)
            {
                inAudioSource.mute = SoundController.Instance.isMute;
            }
            if (outAudioSource != null)
            {
                outAudioSource.mute = SoundController.Instance.isMute;
            }
            if (shakeAudioSource != null)
            {
                shakeAudioSource.mute = SoundController.Instance.isMute;
            }
        }

    /// <summary>
    /// Adds three AudioSources to this object; only the pour source loops, since it plays as long
    /// as liquid flows out.
    /// </summary>
    void InitSounds()
    {
        // In sound
        inAudioSource = gameObject.AddComponent<AudioSource>();
        inAudioSource.playOnAwake = false;
        inAudioSource.clip = inSound;

        // Out sound
        outAudioSource = gameObject.AddComponent<AudioSource>();
        outAudioSource.playOnAwake = false;
        outAudioSource.loop = true;
        outAudioSource.clip = outSound;

        // Shake sound
        shakeAudioSource = gameObject.AddComponent<AudioSource>();
        shakeAudioSource.playOnAwake = false;
        shakeAudioSource.clip = (shakeSound != null) ? shakeSound : bubblesSound;
    }

    void InitCorners()
    {
        // The drink's own camera copies the main camera's size and height so the corners match
        // what is on screen.
        cam.orthographicSize = Camera.main.orthographicSize;
        cam.transform.localPosition = new Vector3(0f, 
             Camera.main.transform.position.y,
            cam.transform.localPosition.z);

        // Corners sit 0.6 units beyond each edge of the view at the waterline's depth. E.g. size
        // 5, aspect 0.5 and camera y 0 give left-bottom (-3.1, -5.6) and right-top (3.1, 5.6), so
        // width 6.2, height 11.2 and maxSpace 69.44.
        pointLeftBottom.position = new Vector3(-cam.orthographicSize*cam.aspect -0.6f, cam.transform.position.y - cam.orthographicSize - 0.6f, waterline.position.z);
        
        pointRightBottom.position = new Vector3(-pointLeftBottom.position.x, pointLeftBottom.position.y, pointLeftBottom.position.z);
        pointRightTop.position = new Vector3(pointRightBottom.position.x, cam.transform.position.y + cam.orthographicSize +0.6f, pointRightBottom.position.z);
        pointLeftTop.position = new Vector3(-pointRightTop.position.x, pointRightTop.position.y, pointRightTop.position.z);
  
        points = new CornerPoint[4];
        points[0] = new CornerPoint(pointLeftBottom);
        points[1] = new CornerPoint(pointRightBottom);
        points[2] = new CornerPoint(pointRightTop);
        points[3] = new CornerPoint(pointLeftTop);
        for (int i = 0; i < 4; i++)
        {
            // Closes the ring: the left of corner 0 is corner 3 and the right of corner 3 is
            // corner 0.
            points[i].left = (i != 0) ? points[i - 1] : points[3];
            points[i].right = (i != 3) ? points[i + 1] : points[0];
        }
        width = Vector3.Distance(pointLeftBottom.position, pointRightBottom.position);
        height = Vector3.Distance(pointLeftBottom.position, pointLeftTop.position);
        maxSpace = width * height;
    }



    void CheckThings()
    {
        bool soundPly = false;
        foreach (var thing in things)
        {
            // An entry with no live instance gets a new one at the prefab's own position and
            // rotation; one thingsSound plays if any were spawned.
            if (thing.thing == null)
            {
                thing.thing = Instantiate(thing.prefab, thing.prefab.transform.position, thing.prefab.transform.rotation);
                thing.thing.SetActive(true);
                soundPly = true;
            }
        }
        if (soundPly && thingsSound != null)
        {
            inAudioSource.PlayOneShot(thingsSound);
        }
    }
}
