/*
 * Drives one moving lock flap, which is a pair of stretched images with end caps placed above and
 * below the object's origin; its vertical position bounces between two limits until the player
 * resolves it. Init stores the line heights and randomizes piece sizes, travel limits and speed,
 * then starts the flap moving upward from the lower limit. Update moves the object each frame
 * while animActive is set. Resolve checks the distance to midY and reports through the callback,
 * at once on a hit or 0.3 seconds later after a fail flash. Tuning values come from
 * BalanceController when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flap : MonoBehaviour 
{
    public Color WinColor;
    public Color FailColor;
    private Image TopImage;
    private Image BottomImage;
    private Image BottomTopImage;
    private Image BottomBottomImage;
    private Image TopBottomImage;
    private Image TopTopImage;

    private bool animActive;
    /// <summary>
    /// The defaults given to these tuning fields are overwritten in Awake by BalanceController
    /// values.
    /// </summary>
    private float winOffset = 4;
    private float maxY;
    private float minY;
    private float midY;

    private float maxPosition;
    private float minPosition;

    private float maxFillPercent = 0.8f;
    private float minFillPercent = 0.4f;
    private float maxSpeed = 70f;
    private float minSpeed = 40f;
    private float speed;
    private float distanceBetween = 1f;

    private bool moveUp = true;

    /// <summary>
    /// Needs child objects named exactly Top, Bottom, TopTop, BottomTop, TopBottom and BottomBottom
    /// with Image components, and BalanceController.Instance already assigned.
    /// </summary>
    void Awake()
    {
        TopImage =  transform.FindChild("Top").GetComponent<Image>();
        BottomImage = transform.FindChild("Bottom").GetComponent<Image>();
        TopTopImage = transform.FindChild("TopTop").GetComponent<Image>();
        BottomTopImage = transform.FindChild("BottomTop").GetComponent<Image>();
        TopBottomImage = transform.FindChild("TopBottom").GetComponent<Image>();
        BottomBottomImage = transform.FindChild("BottomBottom").GetComponent<Image>();
        winOffset = BalanceController.Instance.GameWinOffset;
        maxFillPercent = BalanceController.Instance.GameMaxFillPercent;
        minFillPercent = BalanceController.Instance.GameMinFillPercent;
        maxSpeed = BalanceController.Instance.GameMaxSpeed;
        minSpeed = BalanceController.Instance.GameMinSpeed;
        distanceBetween = BalanceController.Instance.GameDistanceBetweenParts;
    }

    void Update()
    {
        if (animActive)
        {
            float currentPosition = GetPosition();
            if (moveUp)
            {
                // Speed is in local units per second; an overshoot past the limit is clamped back
                // to it and the direction flips, which gives a ping-pong motion.
                currentPosition += Time.deltaTime * speed;
                if (currentPosition >= maxPosition)
                {
                    currentPosition = maxPosition;
                    moveUp = false;
                }
            }else
            {
                currentPosition -= Time.deltaTime * speed;
                if (currentPosition <= minPosition)
                {
                    currentPosition = minPosition;
                    moveUp = true;
                }
            }
            SetPosition(currentPosition);
        }
    }

    public void Resolve(SuccessDelegate onFinish)
    {
        float currentPosition = GetPosition();
        // A hit is when the origin is within winOffset of midY, inclusive; for example midY 0,
        // winOffset 4 and position -3.5 is a win.
        if (Mathf.Abs(currentPosition - midY) <= winOffset)
        {
            Victory();
            if (onFinish != null)
            {
                onFinish(true);
            }
        }else
        {
            SetColor(FailColor);
            animActive = false;
            // Motion stays stopped during the 0.3 second fail flash; Lost then whitens and
            // restarts the flap before the callback reports false, so the caller sees a moving
            // flap.
            Scheduler.Instance.AddTask(0.3f, () => { Lost(); if (onFinish != null) { onFinish(false); } });
        }
    }

    public void Victory()
    {
        SetColor(WinColor);
        animActive = false;
    }

    public void Lost()
    {
        SetColor(Color.white);
        animActive = true;
    }

    public void SetAnimEnable(bool enable)
    {
        animActive = enable;
    }

    public void Init(float minY, float maxY, float midY)
    {
        this.minY = minY;
        this.maxY = maxY;
        this.midY = midY;
        RandomSize();
    }

    private void RandomSize()
    {
        float topPercent = Random.Range(minFillPercent, maxFillPercent);
        float bottomPercent = Random.Range(minFillPercent, maxFillPercent);
        // Each half fills a random fraction of the span between the middle line and its outer
        // line; for example maxY 200, midY 0 and fraction 0.5 give topY 100.
        float topY = Mathf.Abs(maxY - midY) * topPercent;
        float bottomY = Mathf.Abs(minY - midY) * bottomPercent;
        float heightTopTop = TopTopImage.GetComponent<RectTransform>().sizeDelta.y;
        float heightTopBottom = TopBottomImage.GetComponent<RectTransform>().sizeDelta.y;
        float heightBottomTop = BottomTopImage.GetComponent<RectTransform>().sizeDelta.y;
        float heightBottomBottom = BottomBottomImage.GetComponent<RectTransform>().sizeDelta.y;
        float topHeightOffset = heightTopTop + heightTopBottom;
        float bottomHeightOffset = heightBottomTop + heightBottomBottom;
        // Raising the total to the cap heights plus one keeps the stretched middle image at least
        // one unit tall.
        if (topY <= topHeightOffset)
        {
            topY = topHeightOffset + 1;
        }
        if (bottomY <= bottomHeightOffset)
        {
            bottomY = bottomHeightOffset + 1;
        }
        float heightTop = topY - topHeightOffset;
        float heightBottom = bottomY - bottomHeightOffset;
        TopImage.GetComponent<RectTransform>().sizeDelta = new Vector2(TopImage.GetComponent<RectTransform>().sizeDelta.x, heightTop);
        BottomImage.GetComponent<RectTransform>().sizeDelta = new Vector2(BottomImage.GetComponent<RectTransform>().sizeDelta.x, heightBottom);
        // Pieces stack outward from the origin, starting distanceBetween away, and each centre
        // sits half its own height past the previous piece's far edge; the same layout is mirrored
        // downward.
        float currentPosistion = heightTopBottom / 2f + distanceBetween;
        TopBottomImage.GetComponent<RectTransform>().localPosition = TopBottomImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);
        currentPosistion += heightTopBottom / 2f + heightTop / 2f;
        TopImage.GetComponent<RectTransform>().localPosition = TopImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);
        currentPosistion += heightTop / 2f + heightTopTop / 2f;
        TopTopImage.GetComponent<RectTransform>().localPosition = TopTopImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);
        currentPosistion = -heightBottomTop / 2f - distanceBetween;
        BottomTopImage.GetComponent<RectTransform>().localPosition = BottomTopImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);
        currentPosistion -= heightBottom / 2f + heightBottomTop / 2f;
        BottomImage.GetComponent<RectTransform>().localPosition = BottomImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);
        currentPosistion -= heightBottomBottom / 2f + heightBottom / 2f;
        BottomBottomImage.GetComponent<RectTransform>().localPosition = BottomBottomImage.GetComponent<RectTransform>().localPosition.GetWithY(currentPosistion);

        // The top stack reaches distanceBetween + topY above the origin, so at maxPosition its
        // edge touches maxY; for example caps 10 and 10, topY 100 and distance 1 give heightTop 80
        // and maxPosition 99, with the edge at 99 + 1 + 10 + 80 + 10 = 200.
        maxPosition = maxY - topY - distanceBetween;
        minPosition = minY + bottomY + distanceBetween;
        // Each init starts the flap at its lowest point, white and moving up.
        GetComponent<RectTransform>().localPosition = GetComponent<RectTransform>().localPosition.GetWithY(minPosition);
        speed = Random.Range(minSpeed, maxSpeed);
        SetColor(Color.white);
        moveUp = true;
        animActive = true;
    }

    private float GetPosition()
    {
        return GetComponent<RectTransform>().localPosition.y;
    }
    private void SetPosition(float position)
    {
        GetComponent<RectTransform>().localPosition = GetComponent<RectTransform>().localPosition.GetWithY(position);
    }

    /// <summary>
    /// All six images share one colour, so the win, fail and reset states tint the whole flap.
    /// </summary>
    private void SetColor(Color color)
    {
        TopImage.color = color;
        BottomImage.color = color;
        TopTopImage.color = color;
        TopBottomImage.color = color;
        BottomTopImage.color = color;
        BottomBottomImage.color = color;
    }
}
