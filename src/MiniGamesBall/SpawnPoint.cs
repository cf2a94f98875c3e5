/*
 * One row of shapes. Spwan fills the row from pooled shapes spread across it. Index and MoveNext
 * step the row through positions and hide it when its index is 0. Release hands every shape back
 * to its pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesBall
{
    public class SpawnPoint : MonoBehaviour
    {
        [SerializeField]
        private int index = 0;

        public List<Shape> Shapes;

        public float intervalX = 0.02f;

        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                // Index 0 means the row is parked: it is hidden, and the object is renamed to its
                // index.
                gameObject.SetActive(!(index == 0));
                gameObject.name = index.ToString();
            }
        }

        public void MoveNext(int maxCount, Vector3 originalPos)
        {
            int count = ++index;
            if (count == 1)
            {
                gameObject.SetActive(true);
            }

            // When the step reaches maxCount, the row jumps back to originalPos and wraps to index
            // 0, which hides it; for example, with maxCount 8, index 7 steps to 8 and becomes 0.
            if (count == maxCount)
            {
                transform.position = originalPos;
                count = 0;
            }

            Index = count;
        }

        public void EndMove()
        {
            if (Shapes != null && Shapes.Count > 0)
            {
                foreach (Shape item in Shapes)
                {
                    if (item != null)
                        item.EndMove();
                }
            }
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        public void Release()
        {
            for (int i = 0; Shapes != null && i < Shapes.Count; i++)
            {
                if (Shapes[i] != null)
                    GameMgrBall.Instance.ObjectPoolManager.ReturnItem(Shapes[i].Type.ToString(), Shapes[i].gameObject);
            }
            Shapes.Clear();
        }

        public void Spwan(ShapeType[] shapeTypes, SpwanManager manager)
        {
            float left = 0.05f;
            float right = 5.5f;
            Shapes = new List<Shape>(shapeTypes.Length);

            // The span from 0.05 to 5.5 is split into equal slots, one per shape. Each shape's x
            // is drawn so its radius stays inside its slot and to the right of the previous shape;
            // with three shapes, each slot is about 1.82 wide.
            float w = (right - left) / shapeTypes.Length;
            float posX = left;
            for (int i = 0; i < shapeTypes.Length; i++)
            {
                GameObject go = GameMgrBall.Instance.ObjectPoolManager.Get(shapeTypes[i].ToString());
                go.transform.SetParent(transform);
                Shape shape = go.GetComponent<Shape>();
                Shapes.Add(shape);
                shape.SetColors(GameMgrBall.Instance.cellColors, GameMgrBall.Instance.colorStep);
                shape.SetSpawnPoint(this);

                // Random.Range with ints excludes the top value, hence the +1, so that
                // currentMaxCellCount itself can be drawn.
                int count = Random.Range(manager.currentMinCellCount, manager.currentMaxCellCount + 1);
                shape.SetScores(count);

                float r = shape.R;

                // A slot narrower than the shape puts it right after the previous one.
                float randomx = Random.Range(posX + r, Mathf.Max(posX + r, w * (i + 1) - r));

                posX = randomx + r;
                /// local position
                go.transform.localPosition = new Vector3(randomx, 0f);
                shape.SetPositon(go.transform.position);
            }
        }

        public void RemoveShape(Shape s)
        {
            if (Shapes != null && Shapes.Contains(s))
                Shapes.Remove(s);
        }
    }
}
