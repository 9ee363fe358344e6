using UnityEngine;
using System.IO;

public class ResMng : MonoBehaviour
{

    /* テクスチャ-----------------------------*/
    public static Texture2D ResourcesLoad(string fname)
    {

        return getFile(fname + ".png");
    }

    /*スプライト-----------------------------*/
    public static Sprite ResourcesLoadSP(string fname)
    {

        Texture2D tex = getFile(fname + ".png");

        if (tex != null)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }

        return null;

    }


    /*PNGを読み込む-----------------------------*/
    public static Texture2D getFile(string fname)
    {
        string fullFilename = Application.streamingAssetsPath + "/" + fname;

        if (File.Exists(fullFilename))
        {

            FileStream fs = new FileStream(fullFilename, FileMode.Open, FileAccess.Read);
            BinaryReader bin = new BinaryReader(fs);
            byte[] filedata = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();

            // LoadImage resizes the texture to the decoded image, so the initial 1x1 size does not
            // matter.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(filedata);

            return texture;
        }
        else
        {


            WWW www = new WWW(fullFilename);

            //指定した空白時間の間はロードを試し続けるが
            // 時間を過ぎたら回線の問題かもしれないのでロードを中止する
            float load_tm = Time.realtimeSinceStartup;
            float time = 0;
            // This loop busy-waits on the calling thread, holding up the frame for as much as 5 s
            // of real time.
            while (!www.isDone)
            {

                time = Time.realtimeSinceStartup - load_tm;
                if (time >= 5.0f)
                {

                    //失敗
                    break;
                }

            }
            //ロードし終わった後にisDoneを確認し
            //できていなかったらnullが返る
            // A finished load with an error also returns null. The request is disposed either way.
            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                www.Dispose();
                return null;
            }



            Texture2D wwwTexture = www.texture;
            www.Dispose();
            return wwwTexture;
        }
    }
}
