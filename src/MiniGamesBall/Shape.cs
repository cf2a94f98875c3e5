/*
 * Numbered obstacles that balls hit. Each hit lowers a shape's number, adds a point and recolours
 * it; at zero the shape goes back to its pool and leaves its spawn row. Circle, square and
 * triangle only set their type and radius and add a Spring so that hits make them wobble, and
 * EndMove re-anchors the spring after the row moves. A cross has no number and instead splits the
 * ball that hits it into two.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class CircularShape : Shape
    {
        private Spring spring;

        protected override void Awake()
        {
            base.Awake();
            Type = ShapeType.Circular;
            spring = gameObject.AddComponent<Spring>();
            // R is the half-width SpawnPoint uses to keep neighbouring shapes from overlapping.
            R = 0.462f;
        }

        public override void EndMove()
        {
            if (spring != null)
            {
                spring.RestPosition();
            }
        }
    }

    public class CrossShape : Shape
    {
        public Vector2 dir = new Vector2(2f, 2f);

        protected override void Awake()
        {
            base.Awake();
            Type = ShapeType.Cross;
            NeedRotation = false;
            R = 0.37f;
        }

        protected override void OnCollisionEnter2D(Collision2D collision)
        {
            // The base call runs first, lowering Scores and adding a point.
            base.OnCollisionEnter2D(collision);
            Ball ball = collision.transform.GetComponent<Ball>();
            Ball newBall = GameMgrBall.Instance.ObjectPoolManager.Get("Ball").GetComponent<Ball>();
            // The hitting ball and a new pooled ball leave from the same spot at cross speed, one
            // along dir and one mirrored on x; with the default (2, 2) they go up-right and
            // up-left.
            ball.SetDir(ball.transform.position, dir, true);
            newBall.SetDir(ball.transform.position, new Vector2(-dir.x, dir.y), true);
            GameMgrBall.Instance.ObjectPoolManager.ReturnItem(Type.ToString(), gameObject);
            // AddBall raises both the ball total and the pending-release count, and AddUsingBall
            // lets a replay return the new ball.
            GameMgrBall.Instance.AddBall();
            GameMgrBall.Instance.AddUsingBall(newBall.gameObject);
            _sp.RemoveShape(this);
            _sp = null;
        }
    }

    public class Shape : MonoBehaviour
    {
        public ShapeType Type;
        public TextMesh Text;
        public float ClampAngle = 10f;
        public bool NeedRotation = true;
        public float R;
        public int Scores;
        private SpriteRenderer spriteRenderer;
        protected SpawnPoint _sp;

        public Color Color
        {
            get
            {
                return spriteRenderer.color;
            }
            set
            {
                // Crosses keep their sprite colour whatever colour is assigned.
                if (Type != ShapeType.Cross)
                    spriteRenderer.color = value;
            }
        }

        private int colorStep;
        private Color[] colors;

        protected virtual void Awake()
        {
            Text = GetComponentInChildren<TextMesh>();
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        protected virtual void Start()
        {
        }

        public virtual void OnEnable()
        {
        }

        protected virtual void Update()
        {

        }

        public virtual void SetPositon(Vector3 startPositon)
        {
            transform.position = startPositon;
            if (NeedRotation)
            {
                RandomRotation();
            }
        }

        protected virtual void RandomRotation()
        {
            // Tilts the shape by up to ClampAngle degrees either way, 10 by default, and resets
            // the label to world rotation so the number stays upright.
            float angle = Random.Range(-ClampAngle, ClampAngle);
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
            if (Text != null)
                Text.transform.rotation = Quaternion.identity;
        }

        public void SetSpawnPoint(SpawnPoint sp)
        {
            _sp = sp;
        }

        /// <summary>
        /// Crosses ignore score changes, so their label and colour are left unchanged.
        /// </summary>
        public virtual void SetScores(int source)
        {
            if (Type == ShapeType.Cross)
                return;

            Scores = source;
            if (Text != null)
            {
                Text.text = Scores.ToString();
            }

            Color = GetColorFromCount(Scores);
        }

        public virtual void EndMove()
        {

        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            Scores--;
            SetScores(Scores);
            // Only an exact zero removes the shape, and _sp is cleared afterwards because the
            // shape no longer belongs to a row.
            if (Scores == 0)
            {
                GameMgrBall.Instance.ObjectPoolManager.ReturnItem(Type.ToString(), gameObject);
                _sp.RemoveShape(this);
                _sp = null;
            }
            GameMgrBall.Instance.AddSources();
        }

        public void SetColors(Color[] colors, int colorStep)
        {
            // Colours must be set before SetScores runs, because both paths read them; SpawnPoint
            // calls this first.
            this.colors = colors;
            this.colorStep = colorStep;

            Color = GetColorFromCount(Scores);
        }

        Color GetColorFromCount(int count)
        {
            // Picks the colour band by count, with each band spanning colorStep counts. With
            // colorStep 10, a count of 15 falls in the band blending colors[1] into colors[2].
            // Counts at or past the last band get the final colour.
            for (int i = 0; i < this.colors.Length - 1; i++)
            {
                int max = (i + 1) * this.colorStep;
                if (count < max)
                {
                    return Color.Lerp(this.colors[i], this.colors[i + 1], (float)(count - i * this.colorStep) / (float)this.colorStep);
                }
            }
            return this.colors[this.colors.Length - 1];
        }
    }

    public class SquareShape : Shape
    {
        private Spring spring;

        protected override void Awake()
        {
            base.Awake();
            Type = ShapeType.Square;
            spring = gameObject.AddComponent<Spring>();
            R = 0.462f;
        }

        public override void EndMove()
        {
            if (spring != null)
            {
                spring.RestPosition();
            }
        }
    }

    public class TriangleShape : Shape
    {
        private Spring spring;

        protected override void Awake()
        {
            base.Awake();
            Type = ShapeType.Triangle;
            spring = gameObject.AddComponent<Spring>();
            R = 0.5f;
        }

        public override void EndMove()
        {
            if (spring != null)
            {
                spring.RestPosition();
            }
        }
    }
}
