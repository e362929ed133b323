/*
 * On a server, this logs the version, caps the frame rate at 30 and starts a loop that disables
 * every MeshRenderer found. Otherwise it points the NetworkManager at serverIp and starts a Mirror
 * client.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using Mirror;
using UnityEngine;

public class serverOpt : MonoBehaviour
{
    public bool isServer = true;
    public string versionInfo;
    public string serverIp;

    // Start is called before the first frame update
    void Start()
    {
        if (isServer == true)
        {
            Debug.Log("Version:" + versionInfo);
            
            Application.targetFrameRate = 30;
            StartCoroutine(update());
        }
        else
        {
            Debug.Log("client");
            
            FindObjectOfType<NetworkManager>().networkAddress = serverIp;
            FindObjectOfType<NetworkManager>().StartClient();
        }
        
    }

    IEnumerator update()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            // Renderers that appear later are disabled on the next pass, up to 10 s afterwards.
            MeshRenderer[] rends = FindObjectsOfType<MeshRenderer>();
            foreach (var rend in rends)
            {
                rend.enabled = false;
            }
          
        }
    }
}
