/*
 * Loads the scene at build index 1 after LoadSceneAfterTime seconds, using a coroutine that
 * LoadSceneNow starts.
 */
using System.Collections;
using _Script.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Script.Splash
{
  public class LoadSceneOnFadeout : MonoBehaviour
    {
        [Header("Load Scene After Time .")]
        [Range(0,10)]
        public float LoadSceneAfterTime = 1f;

        private static IEnumerator LoadSceneAfter(float timeDelay)
        {
           
            // WaitForSeconds uses scaled time, so a time scale of zero holds the load back.
            yield return new WaitForSeconds(timeDelay);
            SceneManager.LoadScene(1);
            
        }

        public void LoadSceneNow()
        {
        
            StartCoroutine(LoadSceneAfter(LoadSceneAfterTime));
        }

       
    }
}
