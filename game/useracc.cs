/*
 * Shows the signed-in social user and redeems vouchers through a web API. Awake signs in or reuses
 * an existing sign-in, and ProcessAuthentication fills in the name and starts polling for the
 * avatar. checkVoucher reads the input field and starts a coroutine that GETs the voucher while
 * the checking dialog shows. Every rejection clears the field and plays the same failure-dialog
 * sequence. An unused voucher goes on to putVoucher, which marks it used with a PUT and, if that
 * succeeds, shows the success dialog and calls the GameManager unlocks.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.UI;

public class useracc : MonoBehaviour {

    public Text userName;
    public Text paymentStatus;
    public InputField codeTextField;
    public Image profilePicture;
    public GameObject profilePictureLoading;

    public string UserNameString;
    public string UserIDString;

    private Texture2D ProfilePicImage;
    public GameObject checkingDialog;
    public GameObject failureDialog;
    public GameObject succesDialog;

    [Range(0, 16)] public int VoucherLength = 10;

    void Awake()
    {
        // If the user is already signed in, the callback is called directly with true, so the UI
        // fills in without a second Authenticate call.
        if (Social.localUser.authenticated)
        {
            ProcessAuthentication(true);
        }
        else
        {
            Social.localUser.Authenticate(ProcessAuthentication);
        }
    }

    public void checkVoucher()
    {
        string voucherNumber = codeTextField.text;

        // An empty field never reaches the network; focus goes back to the field instead.
        if (voucherNumber.Length == 0)
        {
            Debug.Log("please type in a value");
            codeTextField.Select();
        }
        else
        {
            StartCoroutine(checkVoucher(voucherNumber));
        }
    }

    IEnumerator checkVoucher(string voucherNumber)
    {
        UnityWebRequest www = UnityWebRequest.Get("http://vouchers.example/api/tokens?ftoken=" + voucherNumber);
        checkingDialog.gameObject.SetActive(true);
        checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
        yield return www.Send();


        // isNetworkError covers only transport failures; HTTP statuses such as 400 arrive in the
        // isDone branch and are told apart by responseCode.
        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            Debug.Log("www isError with error " + www.error + " and error code " + www.responseCode);

            codeTextField.text = string.Empty;

            checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
            // Each failure plays checking-out, failure-in, failure-out and hide with 1.5 s between
            // steps, so focus returns to the field 4.5 s later; every rejection branch below
            // repeats this sequence.
            yield return new WaitForSeconds(1.5f);
            failureDialog.gameObject.SetActive(true);
            failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
            yield return new WaitForSeconds(1.5f);
            failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
            yield return new WaitForSeconds(1.5f);
            failureDialog.gameObject.SetActive(false);
            
            codeTextField.Select();
        }
        else if (www.isDone)
        {
            Debug.Log("www isDone with response code " + www.responseCode);


            if (www.responseCode == 200)
            {

                var results = www.downloadHandler.data;

                // A body shorter than four bytes counts as no voucher; an empty JSON array "[]" is
                // two bytes and would leave code[0] with nothing to read.
                if (results == null || results.Length < 4)
                {
                    codeTextField.text = string.Empty;
                    checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.gameObject.SetActive(true);
                    failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.gameObject.SetActive(false);
                    
                    codeTextField.Select();
                    yield break;
                }

                Debug.Log(www.downloadHandler.text);

                string json = www.downloadHandler.text;

                // The body must be a JSON array, and only its first element is looked at;
                // JArray.Parse throws if the body is an object.
                JArray code = JArray.Parse(json);

                JToken first_object_id = code[0];

                string voucherId = (string)first_object_id["Id"];

                bool isUsed = (bool)first_object_id["IsUsed"];

                if (!isUsed)
                {
                    // The finished GET request is passed along whole, so putVoucher parses the
                    // same body again instead of getting the token.
                    StartCoroutine(putVoucher(www));
                }
                else
                {
                    Debug.Log("voucher already used");

                    codeTextField.text = string.Empty;
                    checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.gameObject.SetActive(true);
                    failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                    yield return new WaitForSeconds(1.5f);
                    failureDialog.gameObject.SetActive(false);

                    codeTextField.Select();
                    yield break;
                }

            }
            else if(www.responseCode == 400) //responsecode 400 is dat de voucher niet bestaat
            {
                codeTextField.text = string.Empty;
                checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                yield return new WaitForSeconds(1.5f);
                failureDialog.gameObject.SetActive(true);
                failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
                yield return new WaitForSeconds(1.5f);
                failureDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                yield return new WaitForSeconds(1.5f);
                failureDialog.gameObject.SetActive(false);

                codeTextField.Select();
                yield break;
            }
            else
            {
                // For any other status only this message is logged; the checking dialog stays
                // shown and no failure sequence runs.
                Debug.Log("unkown response code");
            }
        }
    }

    IEnumerator putVoucher(UnityWebRequest wwwRequest)
    {

        string json = wwwRequest.downloadHandler.text;

        JArray code = JArray.Parse(json);

        JToken first_object_id = code[0];

        // The Guid constructor throws FormatException if Id is not GUID text, which ends the
        // coroutine before any PUT is sent.
        Guid voucherId = new Guid((string)first_object_id["Id"]);

        // Only IsUsed changes; the PUT body is the whole array from the GET with this one flag set
        // to true.
        first_object_id["IsUsed"] = true;


        Debug.Log("id is " + voucherId + " and the whole string is " + code.ToString());

        byte[] data = Encoding.UTF8.GetBytes(code.ToString());

        // The using block disposes the PUT request once the coroutine moves past it, after the
        // success waits included.
        using (UnityWebRequest www = UnityWebRequest.Put("http://vouchers.example/api/tokens/" + voucherId, data))
        {
            // Request and wait for the desired page.
            yield return www.Send();

            if (www.isNetworkError)
            {
                // On a network error only the message is logged, and the checking dialog stays
                // shown.
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("put is done, sequence complete!!");

                checkingDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                yield return new WaitForSeconds(1.5f);
                succesDialog.gameObject.SetActive(true);
                succesDialog.GetComponentInChildren<GUIAnimFREE>().MoveIn();
                yield return new WaitForSeconds(1.5f);
                succesDialog.GetComponentInChildren<GUIAnimFREE>().MoveOut();
                yield return new WaitForSeconds(1.5f);
                succesDialog.gameObject.SetActive(false);
                // The unlocks run only after the success dialog has fully played out, 4.5 s after
                // the PUT returned.
                GameManager.gameManager.unlockLevels();
                GameManager.gameManager.unlockAnanseFamily();

                yield return new WaitForSeconds(1.5f);
            }
        }
    }

    byte[] JsonStringToByteArray(string jsonByteString)
    {
        //convert "[152, 91, 223, 71, 51, 1, 57, 73, 134, 0, 163, 101, 174, 85, 47, 36]"
        // to byte[16] {152, 91, 223, 71, 51, 1, 57, 73, 134, 0, 163, 101, 174, 85, 47, 36}

        jsonByteString = jsonByteString.Substring(1, jsonByteString.Length - 2);
        string[] stringByteArray = jsonByteString.Split(',');
        byte[] parsedByteArray = new byte[stringByteArray.Length];
        for (int i = 0; i < stringByteArray.Length; i++)
        {
            // byte.Parse accepts the space left after each comma, throws OverflowException above
            // 255, and throws FormatException for "[]", which becomes one empty string after the
            // split.
            parsedByteArray[i] = byte.Parse(stringByteArray[i]);
        }

        return parsedByteArray;
    }

    byte[] ObjectToByteArray(object obj)
    {
        // A null object gives null, not the bytes of the JSON text "null".
        if (obj == null) { return null; }
        string serialized = JsonConvert.SerializeObject(obj);
        return Encoding.UTF8.GetBytes(serialized);
    }


    private void ProcessAuthentication(bool success)
    {
        // The loading indicator shows and the picture stays hidden until KeepCheckingAvatar finds
        // an image; after a failed sign-in both stay that way.
        profilePictureLoading.SetActive(true);
        profilePicture.gameObject.SetActive(false);

        if (success)
        {

            
            UserNameString = Social.localUser.userName;
            userName.text = UserNameString;
            UserIDString = Social.localUser.id;
            StartCoroutine(KeepCheckingAvatar());
            
        }
        else
            Debug.LogWarning("Failed to authenticate");
    }

    IEnumerator KeepCheckingAvatar()
    {
        // 10 seconds at 0.2 s per attempt gives about 50 checks; if no image arrives by then, the
        // loop ends and the loading indicator stays shown.
        float secondsOfTrying = 10.0f;
        float secondsPerAttempt = 0.2f;

        while (secondsOfTrying > 0)
        {
            if (Social.localUser.image != null)
            {
                profilePictureLoading.SetActive(false);
                profilePicture.gameObject.SetActive(true);

                ProfilePicImage = Social.localUser.image;

                // Convert ProfilePicImage to a Sprite to assign a UI.Image
                profilePicture.sprite = Sprite.Create(ProfilePicImage, new Rect(0, 0, ProfilePicImage.width, ProfilePicImage.height), new Vector2(0.5f, 0.5f));

                // Stop the corountine since we got the value we're looking for
                break;
            }
            secondsOfTrying = secondsOfTrying - secondsPerAttempt;
            yield return new WaitForSeconds(secondsPerAttempt);
        }
    }
}
