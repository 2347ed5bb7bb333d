/*
 * Counts how many meteors landed and keeps the end-screen text in step with that count. After
 * InitEnding it runs a timed ending: the text appears 5 seconds later and the door is deactivated
 * 2 seconds after that. Once the text has shown, any 2D collision reported to this object
 * reactivates the door and deactivates the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndManager : MonoBehaviour
{
    [SerializeField] Text _endScreen;
    [SerializeField] GameObject _door;
    [SerializeField] GameObject _player;
    BoxCollider2D _boxCollider;
    string _endMessage;
    float _result;
    bool _update;
    int _index;
    float _nextStep;

    private void Awake()
    {
        // Message for zero landings; UpdateResult replaces it on the first landing.
        _endMessage = "You kept absurd job keeping the meteors out from your property, none landed!";
        _endScreen.text = _endMessage;
        _update = false;
        _boxCollider = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        if (_update)
        {
            if (_nextStep < Time.time)
            {
                if (_index == 0)
                {
                    _endScreen.gameObject.SetActive(true);
                }
                else if (_index == 1)
                {
                    _door.SetActive(false);
                    _update = false;
                }
                _index++;
                _nextStep = Time.time + 2.0f;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // True once _index reaches 1, which happens when the end text is shown.
        if (!(_index < 1))
        {
            _door.SetActive(true);
            _player.SetActive(false);
        }
    }

    public void UpdateResult()
    {
        _result++;

        // A count of 1 gets the singular message, 2 to 4 'not too bad', 5 to 9 'pretty rough', and
        // 10 or more 'Ouch'.
        if (_result == 1.0f)
        {
            _endMessage = string.Format("Only {0} meteor landed, superb job!", _result);
        }
        else if (_result < 5.0f)
        {
            _endMessage = string.Format("{0} meteors landed, not too bad!", _result);
        }
        else if (_result < 10.0f)
        {
            _endMessage = string.Format("{0} meteors landed, that's pretty rough.", _result);
        }
        else
        {
            _endMessage = string.Format("Ouch, {0} meteors landed. The property will never be the same", _result);
        }
        _endScreen.text = _endMessage;
    }

    public void InitEnding()
    {
        _update = true;
        _nextStep = Time.time + 5.0f;
    }
}
