/*
 * Loads group talk data and submits a talk result to the group talk endpoint. RequestInit posts
 * init=1, and its coroutine parses the reply as GroupTalk. RequestReslut posts the room ids and a
 * stamp number, and its coroutine parses a TUserChara array. Both coroutines wait on the request
 * directly with no timeout and log the URL and body. They handle the maintenance, update and
 * custom-alert replies without calling back.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

namespace Api
{

    public class GroupTalkAPI : MonoBehaviour
    {
        /// <summary>
        /// objects is null whenever isSuccess is false.
        /// </summary>
        public delegate void CallBackObjects( bool isSuccess, GroupTalk objects );
        /// <summary>
        /// Returns the character entries parsed from a result submission, or null on failure.
        /// </summary>
        public delegate void CallBackObjectsChara( bool isSuccess, TUserChara[] objects );
        public delegate void CallBack( bool isSuccess );

        public void RequestInit( CallBackObjects callback )
        {
            WWWForm form = new WWWForm();
            form.AddField( "uuid" , SingletonMonoBehaviour<Me>.Instance.getUuId() );
            form.AddField( "init" , "1" );

            StartCoroutine( RequestProgress( form , callback ) );
        }

        /// <summary>
        /// The room ids are posted as given, while stamp goes out through the integer overload of
        /// AddField.
        /// </summary>
        public void RequestReslut( string talk_room_id , string talk_room_group_id , int stamp , CallBackObjectsChara callback )
        {
            WWWForm form = new WWWForm();
            form.AddField( "uuid" , SingletonMonoBehaviour<Me>.Instance.getUuId() );
            form.AddField( "result" , "1" );
            form.AddField( "talk_room_id" , talk_room_id );
            form.AddField( "talk_room_group_id" , talk_room_group_id );
            form.AddField( "stamp" , stamp );
            StartCoroutine( ResultProgress( form , callback ) );
        }

        IEnumerator ResultProgress( WWWForm form , CallBackObjectsChara callback )
        {
            // Constructing WWW with the form starts the POST, and yield resumes once it has
            // finished.
            WWW www = new WWW( "https://server.example/api/v2/group_talk.php" , form );
            yield return www;

            if( www.error == null )
            {
                Debug.Log( www.url );
                Debug.Log( www.text );
                if( www.text.Equals( "mente" ) )
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if ( www.text.Equals( "update" ) )
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if ( www.text.IndexOf( "custom:" ) >= 0 )
                {
                    string v = www.text.Replace( "custom:" , string.Empty );
                    // Any body containing the marker shows the rest as an alert, and closing it
                    // loads the Splash scene; no callback follows.
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert( string.Empty , v , "閉じる" , delegate ( bool isAlertSuccess ) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime( "Splash" );
                    } );
                }
                else
                {
                    // The reply must be a top-level JSON array to map onto TUserChara[], and
                    // malformed JSON throws before the callback.
                    TUserChara[] objects = JsonMapper.ToObject<TUserChara[]>( www.text );
                    callback( true , objects );
                }
            }
            else
            {
                Debug.Log( "RequestProductsProgress: " + www + " URL: " + www.url );
                // A network error only logs the request and URL and reports false with null.
                callback( false , null );
            }
        }

        IEnumerator RequestProgress( WWWForm form , CallBackObjects callback )
        {
            WWW www = new WWW( "https://server.example/api/v2/group_talk.php" , form );
            yield return www;

            if( www.error == null )
            {
                Debug.Log( www.url );
                Debug.Log( www.text );
                if ( www.text.Equals( "mente" ) )
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowNowMaintenanceDialog();
                }
                else if ( www.text.Equals( "update" ) )
                {
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAppUpdateDialog();
                }
                else if ( www.text.IndexOf( "custom:" ) >= 0 )
                {
                    string v = www.text.Replace( "custom:" , string.Empty );
                    SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert( string.Empty , v , "閉じる" , delegate ( bool isAlertSuccess ) {
                        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime( "Splash" );
                    } );
                }
                else
                {
                    // The whole body maps onto GroupTalk, and the callback gets it only on this
                    // branch or on a network error.
                    GroupTalk objects = JsonMapper.ToObject<GroupTalk>( www.text );
                    callback( true , objects );
                }
            }
            else
            {
                Debug.Log( "RequestProductsProgress: " + www + " URL: " + www.url );
                callback( false , null );
            }
        }

    }
}
