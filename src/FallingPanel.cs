/*
 * Warns and then drops a platform: the first player contact tints its materials red and shakes it
 * for 1.5 seconds, after which it gets physics, loses its mesh collider and is destroyed 1.5
 * seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class FallingPanel : MonoBehaviour
{
    private bool _isFalling;

    private void Start()
    {
        _isFalling = false;
    }

    private void Update()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player" && !_isFalling)
        {
            // Set first so that further contacts while the warning runs start no new tweens.
            _isFalling = true;
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.material.DOColor(new Color(1f, 0f, 0f), 1.5f).OnComplete(ReadyToFall);
            transform.DOShakePosition(1.5f, 0.1f, 15, 10f);
            if (meshRenderer.materials.Length > 1)
            {
                meshRenderer.materials[1].DOColor(new Color(1f, 0f, 0f), 1.5f);
            }
        }
    }

    private void ReadyToFall()
    {
        gameObject.AddComponent<Rigidbody>();
        gameObject.GetComponent<MeshCollider>().enabled = false;
        Destroy(gameObject, 1.5f);
    }
}
