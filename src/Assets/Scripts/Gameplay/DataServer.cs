using UnityEngine;
using UnityEngine.Networking;

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UI;

public class DataServer
{
	private static string _Port = "8001";
	private static string _Url = "http://dataserver.example/node2/";
	private static string _Url2 = "https://dataserver.example/node2/";
	private static int[] Shuffles = new int[] { 0x00, 0x00, 0x00, 0x00 /* SHUFFLE_KEY_PLACEHOLDER */ };

	// The server's URL with its port after the host
	private static string UrlWithPort( string url )
	{
		return new UriBuilder( url ) { Port = int.Parse( _Port ) }.ToString();
	}

	public static void SetGameData( MonoBehaviour controller, string user, byte[] data, bool use_second, Action<bool> OnSubmitted )
	{
		if( string.IsNullOrEmpty( user ) || data == null )
		{
			if( OnSubmitted != null )
			{
				OnSubmitted( false );
			}
			return;
		}
		controller.StartCoroutine( SubmitDataToServer( user, data, use_second, OnSubmitted ) );
	}

	// When all data has been added, submit it to the server
	private static IEnumerator SubmitDataToServer( string user, byte[] data, bool use_second, Action<bool> OnSubmitted )
	{
		// construct the header data and encrypt this subset of the data passed in separately
		StringBuilder sb = new StringBuilder( "s" );
		sb.Append( "fb" );
		sb.Append( user );
		sb.Append( "#" );
		sb.Append( GetChecksum( data ) );
		byte[] head = Encoding.UTF8.GetBytes( sb.ToString() );

		// encrypt the rest of the data
		byte[] bytes = EncryptData( head, data );

		// convert to base64 then to a string
		string base64 = System.Convert.ToBase64String( bytes );

		UnityWebRequest www;
		if( use_second )
		{
			www = UnityWebRequest.Post( UrlWithPort( _Url2 ), base64 );
		}
		else
		{
			www = UnityWebRequest.Post( UrlWithPort( _Url ), base64 );
		}

		yield return www.Send();
		if( www.isNetworkError )
		{
			if( OnSubmitted != null )
			{
				OnSubmitted( false );
			}
		}
		else if( ( www.responseCode == 200 ) )
		{
			// No error
			if( OnSubmitted != null )
			{
				OnSubmitted( true );
			}
		}
		else
		{
			if( OnSubmitted != null )
			{
				OnSubmitted( false );
			}
		}
	}

	// encrypt the bytes
	private static byte[] EncryptData( byte[] bytes )
	{
		int len = bytes.Length;
		byte[] encR = new byte[ len ];

		int shuffleIndex = 0;
		for( int i = 0; i < len; i++ )
		{
			encR[ i ] = ( byte )( bytes[ i ] ^ Shuffles[ shuffleIndex ] );
			shuffleIndex++;
			if( shuffleIndex >= Shuffles.Length )
			{
				shuffleIndex = 0;
			}
		}
		return encR;
	}

	// encrypt the multiple bytes
	private static byte[] EncryptData( byte[] bytes1, byte[] bytes2 )
	{
		int len = bytes1.Length + bytes2.Length;
		byte[] encR = new byte[ len ];

		int shuffleIndex = 0;
		int encIndex = 0;
		for( int i = 0; i < bytes1.Length; i++ )
		{
			encR[ encIndex++ ] = ( byte )( bytes1[ i ] ^ Shuffles[ shuffleIndex ] );
			shuffleIndex++;
			if( shuffleIndex >= Shuffles.Length )
			{
				shuffleIndex = 0;
			}
		}

		for( int i = 0; i < bytes2.Length; i++ )
		{
			encR[ encIndex++ ] = ( byte )( bytes2[ i ] ^ Shuffles[ shuffleIndex ] );
			shuffleIndex++;
			if( shuffleIndex >= Shuffles.Length )
			{
				shuffleIndex = 0;
			}
		}
		return encR;
	}

	// Simple checksum system - not designed to be bulletproof, more just to help us identify bad copies
	public static string GetChecksum( byte[] bytes, int offset = 0 )
	{
		int len = bytes.Length - offset;
		byte checksum = 0;
		int i = offset;
		for( int k = 0; k < len; k++ )
		{
			checksum += bytes[ i++ ];
		}
		return string.Format( "{0:X02}", checksum );
	}

	public static void GetGameData( MonoBehaviour controller, string user, bool use_second, Action<byte[], int> OnRetrieved )
	{
		controller.StartCoroutine( GetDataFromServer( user, use_second, OnRetrieved ) );
	}

	// Request the stored data from the server
	private static IEnumerator GetDataFromServer( string user, bool use_second, Action<byte[], int> OnRetrieved )
	{
		// check we really have a user - if not, give up
		if( string.IsNullOrEmpty( user ) )
		{
			if( OnRetrieved != null )
			{
				OnRetrieved( null, 0 );
			}
			yield break;
		}

		// construct the header data and decrypt this subset of the data passed in separately
		StringBuilder sb = new StringBuilder( "g" );
		sb.Append( "fb" );
		sb.Append( user );
		sb.Append( "#" );
		byte[] bytes = EncryptData( Encoding.UTF8.GetBytes( sb.ToString() ) );

		// convert to base64 then to a string
		string base64 = System.Convert.ToBase64String( bytes );
		UnityWebRequest www;
		if( use_second )
		{
			www = UnityWebRequest.Post( UrlWithPort( _Url2 ), base64 );
		}
		else
		{
			www = UnityWebRequest.Post( UrlWithPort( _Url ), base64 );
		}
		yield return www.Send();
		if( www.isNetworkError )
		{
			Debug.Log( www.error );
			if( OnRetrieved != null )
			{
				OnRetrieved( null, 0 );
			}
		}
		else if( ( www.responseCode == 200 ) )
		{
			if( OnRetrieved != null )
			{
				FacebookManager fm = Archon.Instance.FacebookManager;
				string enc_payload = WWW.UnEscapeURL( www.downloadHandler.text );
				byte[] body = Convert.FromBase64String( enc_payload );
				byte[] decoded = EncryptData( body );

				// check that the user for the response block is correct
				StringBuilder bsb = new StringBuilder( "s" );
				bsb.Append( "fb" );
				bsb.Append( fm.GetUseriD() );
				bsb.Append( "#FF" );
				byte[] userbytes = Encoding.UTF8.GetBytes( bsb.ToString() );

				// also check the checksum
				bsb = new StringBuilder( "s" );
				bsb.Append( "fb" );
				bsb.Append( fm.GetUseriD() );
				bsb.Append( "#" );
				bsb.Append( GetChecksum( decoded, userbytes.Length ) );
				userbytes = Encoding.UTF8.GetBytes( bsb.ToString() );

				// compare the strings via bytes - having issues doing it via strings
				for( int k = 0; k < userbytes.Length; k++ )
				{
					if( k >= decoded.Length || userbytes[ k ] != decoded[ k ] )
					{
						OnRetrieved( null, 0 );
						yield break;
					}
				}
				OnRetrieved( decoded, userbytes.Length );
			}
		}
		else
		{
			Debug.Log( "Get data error response code:" + www.responseCode.ToString() );
			if( OnRetrieved != null )
			{
				OnRetrieved( null, 0 );
			}
		}
	}
}
