/*
 * Runs a tower round and raises the events LevelManager and UIManager listen to. The round is ready
 * until the first tap; then a block moves back and forth over the top of the stack and each tap
 * places it: the overhang is cut off and falls, a near-exact placement is a perfect one, and a
 * block that misses the stack ends the round. totalScore is this round's score and bestScore the
 * best one, saved in PlayerData; onClickPlayButton makes a new round ready.
 */
using UnityEngine;

namespace MiniGames.Tower
{
    public class GameManager : MonoBehaviour
    {
        public delegate void Event();
        public static event Event onHomeEvent;
        public static event Event onGameReadyEvent;
        public static event Event onGameStartedEvent;
        public static event Event onGameRunningEvent;
        public static event Event onGameOverEvent;
        public static event Event onTapEvent;
        public static event Event onScoreEvent;
        public static event Event onPerfectScoreEvent;

        public static GameManager Instance { get; private set; }

        public LevelManager levelManager;
        public GameObject blockPrefab;      // BlockProperties with a child renderer
        public GameObject perfectPrefab;    // Perfect with its label and sound
        public float speed = 3.0f;          // moving block speed, units per second
        public float range = 4.0f;          // the moving block turns at this distance from the stack
        public float perfectDistance = 0.1f;
        public int totalScore;
        public int bestScore;

        private const string SaveKey = "Tower_PlayerData";
        private enum State { Ready, Running, Over }
        private State state;
        private PlayerData playerData;
        private BlockProperties topBlock;       // the top of the stack
        private BlockProperties movingBlock;
        private float direction = 1.0f;
        private int perfectCount;               // perfect placements in a row

        void Awake()
        {
            Instance = this;
            this.playerData = JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString(SaveKey)) ?? new PlayerData();
            this.bestScore = this.playerData.highestPosition;
        }

        void Start()
        {
            raise(onHomeEvent);
            this.ready();
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void onClickPlayButton()
        {
            this.ready();
        }

        // clear the stack and lay its first block
        private void ready()
        {
            foreach (Transform child in this.transform)
            {
                Destroy(child.gameObject);
            }
            this.topBlock = this.createBlock(this.transform.position);
            this.movingBlock = null;
            this.totalScore = 0;
            this.perfectCount = 0;
            this.state = State.Ready;
            raise(onGameReadyEvent);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                this.onTap();
            }
            else if (this.movingBlock != null)
            {
                this.move();
            }
        }

        private void onTap()
        {
            if (this.state == State.Over)
            {
                return;
            }
            raise(onTapEvent);
            if (this.state == State.Ready)
            {
                this.state = State.Running;
                raise(onGameStartedEvent);
                raise(onGameRunningEvent);
                this.nextBlock();
            }
            else
            {
                this.place();
            }
        }

        // back and forth over the top of the stack
        private void move()
        {
            Vector3 pos = this.movingBlock.transform.position;
            pos.x += this.direction * this.speed * Time.deltaTime;
            float centre = this.topBlock.transform.position.x;
            if (pos.x - centre >= this.range)
            {
                pos.x = centre + this.range;
                this.direction = -1.0f;
            }
            else if (pos.x - centre <= -this.range)
            {
                pos.x = centre - this.range;
                this.direction = 1.0f;
            }
            this.movingBlock.transform.position = pos;
        }

        // a new block as wide as the top one, at one side just above it
        private void nextBlock()
        {
            Vector3 top = this.topBlock.transform.position;
            this.movingBlock = this.createBlock(new Vector3(top.x - this.range, top.y + this.topBlock.getHeight(), top.z));
            this.movingBlock.setScale(this.topBlock.getScale());
            this.direction = 1.0f;
        }

        private void place()
        {
            BlockProperties block = this.movingBlock;
            this.movingBlock = null;
            float width = this.topBlock.getWidth();
            float offset = block.transform.position.x - this.topBlock.transform.position.x;
            float overhang = Mathf.Abs(offset);

            // missed the stack: the whole block falls and the round ends
            if (overhang >= width)
            {
                block.gameObject.AddComponent<BrokenBlockMovement>();
                this.gameOver();
                return;
            }

            this.totalScore++;
            if (overhang <= this.perfectDistance)
            {
                // perfect: snap onto the stack
                block.transform.position = new Vector3(this.topBlock.transform.position.x, block.transform.position.y, block.transform.position.z);
                this.perfectCount++;
                GameObject perfect = Instantiate(this.perfectPrefab, block.transform.position, Quaternion.identity);
                perfect.GetComponent<Perfect>().SetText(this.perfectCount);
                raise(onScoreEvent);
                raise(onPerfectScoreEvent);
            }
            else
            {
                this.perfectCount = 0;
                this.cut(block, offset, width);
                raise(onScoreEvent);
            }
            this.topBlock = block;
            this.nextBlock();
        }

        // keep the part over the stack; the overhang breaks off and falls
        private void cut(BlockProperties block, float offset, float width)
        {
            float overhang = Mathf.Abs(offset);
            float side = offset > 0 ? 1.0f : -1.0f;
            Vector3 scale = block.getScale();
            Vector3 pos = block.transform.position;
            block.setScale(new Vector3(scale.x * (width - overhang) / width, scale.y, scale.z));
            block.transform.position = new Vector3(pos.x - side * overhang / 2, pos.y, pos.z);

            BlockProperties broken = this.createBlock(new Vector3(pos.x + side * (width - overhang) / 2, pos.y, pos.z));
            broken.setScale(new Vector3(scale.x * overhang / width, scale.y, scale.z));
            broken.gameObject.AddComponent<BrokenBlockMovement>();
        }

        private void gameOver()
        {
            this.state = State.Over;
            if (this.totalScore > this.bestScore)
            {
                this.bestScore = this.totalScore;
                this.playerData.highestPosition = this.bestScore;
                PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(this.playerData));
                PlayerPrefs.Save();
            }
            raise(onGameOverEvent);
        }

        private BlockProperties createBlock(Vector3 position)
        {
            GameObject go = Instantiate(this.blockPrefab, position, Quaternion.identity);
            go.transform.SetParent(this.transform);
            return go.GetComponent<BlockProperties>();
        }

        private static void raise(Event e)
        {
            if (e != null)
            {
                e();
            }
        }
    }
}
