using UnityEngine;

    public class SoundTest : MonoBehaviour
    {

        public SoundTest()
        {
        }

        // Use this for initialization
        private void Start()
        {
            // Plays the badge-tap effect once when the component starts, at full volume, as a
            // quick sound check.
            SoundManager.SharedInstance.playSFXSound(SoundManager.ALLSOUNDS.ID_BadgeTap, 1, true);
        }

        // Update is called once per frame
        private void Update()
        {
        }
    }
