/*
 * Fills the view with drifting cloud textures. Start creates _count child UITextures at random
 * sizes and positions inside a box of _screenWidth by _screenHeight centred on the view. Update
 * then moves every cloud by _speed each frame and wraps it around that box.
 */
namespace Vellatix.Dirt
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GUIViewCloudsEffect : GUIView
    {
        [SerializeField]
        Texture2D[] _textures;
        [SerializeField]
        int _screenHeight;
        [SerializeField]
        int _screenWidth;
        [SerializeField]
        int _count;
        [SerializeField]
        int _minSize;
        [SerializeField]
        int _maxSize;
        [SerializeField]
        Vector2 _speed;

        List<Transform> _clouds = new List<Transform>();

        [SerializeField]
        float _aspect = 2.0f;

        void Start()
        {
            CreateClouds();
        }

        void CreateClouds()
        {
            // Existing clouds are destroyed first so repeated calls do not stack extra clouds.
            _clouds.ForEach(c => { Destroy(c.gameObject); });
            _clouds.Clear();

            for (int i = 0; i < _count; ++i)
            {
                var goCloud = GameObjectUtils.CreateChild(gameObject, "Cloud_ " + i);
                _clouds.Add(goCloud.transform);

                var uiTexture = goCloud.AddComponent<UITexture>();
                uiTexture.mainTexture = _textures.RandomItem();

                // Integer Random.Range excludes its maximum, so heights run from _minSize to
                // _maxSize - 1; with a height of 40 and _aspect 2, the width is 80.
                var size = UnityEngine.Random.Range(_minSize, _maxSize);
                uiTexture.height = size;
                uiTexture.width = Mathf.RoundToInt(size * _aspect);

                // Positions span half the box on each side of the centre, e.g. x from -400 to 400
                // for a width of 800.
                var x = UnityEngine.Random.Range(_screenWidth * -0.5f, _screenWidth * 0.5f);
                var y = UnityEngine.Random.Range(_screenHeight * -0.5f, _screenHeight * 0.5f);
                goCloud.transform.localPosition = new Vector3(x, y, 0);
            }
        }

        void Update()
        {
            foreach (var cloud in _clouds)
            {
                Vector2 newPosition = cloud.localPosition + (Vector3)_speed * Time.deltaTime;

                float w = _screenWidth * 0.5f;
                float h = _screenHeight * 0.5f;

                // A cloud that passes the right edge reappears at the left edge, and one passing
                // the top edge reappears at the bottom.
                if (newPosition.x > w)
                {
                    newPosition.x = -w;
                }

                if (newPosition.y > h)
                {
                    newPosition.y = -h;
                }

                cloud.localPosition = newPosition;
            }
        }
    }
}
