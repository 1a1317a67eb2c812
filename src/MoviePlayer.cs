/*
 * Plays an opening movie, then loads the "Top" scene, while BGM asset bundles download in the
 * background. Start sends a request for the download lists and starts PlayMovie right away. When
 * the request succeeds, the lists are stored and DownloadAssets asks the caching loader for each
 * BGM. PlayMovie never checks download state, so the scene change does not wait for those loads.
 */
using UnityEngine;
using System.Collections;
using Prefs;
using UI.Animation;

/// <summary>
/// オープニングムービー再生
/// </summary>
public class MoviePlayer : MonoBehaviour
{
    CachingLoadAssetBundle cachingLoadAssetBundle;
    Api.DownloadAPI downloadAPI;
    Downloads downloads;

    private const string MOVIE_FILE_NAME = "20160406_10mb.mp4";

    /// <summary>
    /// Both components are added here so they exist before Start uses them.
    /// </summary>
    void Awake()
    {
        downloadAPI = gameObject.AddComponent<Api.DownloadAPI>();
        cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle>();
    }

    void Start()
    {
        GetDataForDownloadAsync();
        StartCoroutine(PlayMovie());
    }

    /// <summary>
    /// マスターデータをゲットしてからアセットをダウンロードする
    ///(ASBを使用してメモリキャッシュするので読み込むだけで良い)
    /// </summary>
    private void GetDataForDownloadAsync()
    {
        // If the request fails, downloads stays null and DownloadAssets is never started.
        downloadAPI.RequestAll((isSuccess, _downloads) =>
            {
                if (isSuccess)
                {
                    downloads = _downloads;
                
                    // This runs only after downloads is assigned, because DownloadAssets reads it.
                    StartCoroutine("DownloadAssets");
                }
            });
    }

    private IEnumerator DownloadAssets()
    {
        // BGM をダウンロードするよ！
        for (int i = 0; i < downloads.bgms.Length; i++)
        {
            // BGM entries whose file_name fails this check are skipped.
            if (StringUtil.isNotNullOrNotEmpty(downloads.bgms[i].file_name))
            {
                cachingLoadAssetBundle.LoadAssetBundle(
                    "https://game.example/assets/bgm/" + downloads.bgms[i].file_name,
                    downloads.bgms[i].file_name,
                    1,
                    (isSuccess, bundle) =>
                    {
                        if (isSuccess)
                        {
                            bundle = null;
                        }
                    });
            }
        }

        // The loads are only started above, not awaited, so the coroutine ends after a single
        // frame.
        yield return null;
    }

    private IEnumerator PlayMovie()
    {
        // The device is switched to landscape two seconds before the movie starts.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForSeconds(2f);

        // If the key exists, the movie has played on an earlier launch, so input can cancel it. On
        // the first launch, controls are hidden and the key is then set.
        if (PlayerPrefs.HasKey("has_not_first_access"))
        {
            Handheld.PlayFullScreenMovie(MOVIE_FILE_NAME,
                                         Color.black,
                                         FullScreenMovieControlMode.CancelOnInput,
                                         FullScreenMovieScalingMode.AspectFill);
        }
        else
        {
            Handheld.PlayFullScreenMovie(MOVIE_FILE_NAME,
                                         Color.black,
                                         FullScreenMovieControlMode.Hidden,
                                         FullScreenMovieScalingMode.AspectFill);
            PlayerPrefs.SetString("has_not_first_access", "1");
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(2f);
        Screen.orientation = ScreenOrientation.Portrait;
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelFade("Top");
    }
}
