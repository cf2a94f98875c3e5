/*
 * One 2048 tile: its board place, id and amount. Its look (the number label and the material
 * MaterialManager gives the amount) follows tileAmount whenever it changes. MoveTo slides the tile
 * to a board place within MoveTime, before the game's next check.
 */
using UnityEngine;

public class TileBehavior : MonoBehaviour
{
    private const float MoveTime = 0.15f;

    public int currentCol;
    public int currentRow;
    public int tileID;
    public int tileAmount;
    public bool hasMerged;

    private int _shownAmount;
    private Vector3 _target;
    private float _speed;
    private bool _isMoving;

    public void UpgradeTile()
    {
        tileAmount *= 2;
        RefreshLook();
    }

    public void MoveTo(float x, float z)
    {
        _target = new Vector3(x, transform.position.y, z);
        _speed = Vector3.Distance(transform.position, _target) / MoveTime;
        _isMoving = true;
    }

    void Update()
    {
        if (_shownAmount != tileAmount)
        {
            RefreshLook();
        }
        if (_isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
            _isMoving = transform.position != _target;
        }
    }

    private void RefreshLook()
    {
        _shownAmount = tileAmount;
        TextMesh label = GetComponentInChildren<TextMesh>();
        if (label != null)
        {
            label.text = tileAmount.ToString();
        }
        Renderer look = GetComponentInChildren<Renderer>();
        if (look != null && MaterialManager.Instance != null)
        {
            look.material = MaterialManager.Instance.GetMaterial(tileAmount);
        }
    }
}
