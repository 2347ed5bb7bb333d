/*
 * Runs the intro sequence once StartCutScene is called: it opens and closes the door, walks the
 * player down, spawns the logo and fades the menu music. It then enables the meteor spawner and
 * the player's punch and movement scripts and deactivates itself. Each step fires once, keyed to
 * seconds since the start and guarded by a flag in _triggers.
 */
using UnityEngine;

public class CutSceneScript : MonoBehaviour
{
    [SerializeField] GameObject _player;
    [SerializeField] GameObject _door;
    [SerializeField] GameObject _meteorSpawner;
    [SerializeField] GameObject _logo;
    AudioSource _menuMusic;
    Animator _playerAnimator;
    float _startTime;
    /// <summary>
    /// Per-step fired flags: 0 door opened, 1 walk ended, 2 gameplay started, 3 door closed.
    /// </summary>
    bool[] _triggers;
    bool _play;
    private void Awake()
    {
        _triggers = new bool[5];
        for (int i = 0; i < _triggers.Length; i++)
        {
            _triggers[i] = false;
        }

        _playerAnimator = _player.GetComponent<Animator>();
        _menuMusic = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (_play)
        {
            if (Time.time > (_startTime + 1.0f) && _triggers[0] == false)
            {
                _door.SetActive(false);
                _triggers[0] = true;
            }
            // Flag 1 is set only at 4 seconds, so from 2 to 4 seconds the player moves down 50
            // units per second, about 100 units in all, with x pinned to 0.
            if (Time.time > (_startTime + 2.0f) && _triggers[1] == false)
            {
                _playerAnimator.SetBool("Moving", true);
                _player.transform.position = new Vector2(0, _player.transform.position.y - (50 * Time.deltaTime));
            }
            if (Time.time > (_startTime + 3.3f) && _triggers[3] == false)
            {
                _door.SetActive(true);
                _triggers[3] = true;
            }
            if (Time.time > (_startTime + 4.0f) && _triggers[1] == false)
            {
                Instantiate(_logo);
                _playerAnimator.SetBool("Moving", false);
                _triggers[1] = true;
            }
            if (Time.time > (_startTime + 5.0f) && _triggers[2] == false)
            {
                _triggers[2] = true;
                _meteorSpawner.SetActive(true);
                _player.GetComponent<MeteorHitScript>().enabled = true;
                _player.GetComponent<MovementScript>().enabled = true;
                // Deactivating this object stops Update, which also ends the music fade that began
                // at 1 second.
                gameObject.SetActive(false);
            }
            if (Time.time > _startTime + 1.0f)
            {
                _menuMusic.volume -= (Time.deltaTime / 3);
            }
        }
    }

    public void StartCutScene()
    {
        if (_play == false)
        {
            _startTime = Time.time;
            _play = true;
        }
    }
}
