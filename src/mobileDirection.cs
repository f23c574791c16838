/*
 * Turns touches on an on-screen steering wheel into a steering angle. Update lets a finger grab
 * the wheel, turns the angle by how far that finger sweeps around the centre, and springs it back
 * after release; OnGUI draws the texture rotated by that angle. The angle divided by its maximum
 * is published in the static _egim and returned by EgimiAl.
 */
using UnityEngine;
using System;

[Serializable]
public class mobileDirection:MonoBehaviour
{
    //MAKS DÖNÜŞ AÇISI
    public float maksimumDonusAcisi = 500f;
    //DIREKSIYON BOYUT
    private float direksiyonEbat = 256f;
    //DÖNÜŞ MERKEZİ
    public Vector2 deltaPivot = Vector2.zero;
    //DİREKSYON DÖNÜŞÜ DÜZELME HIZI
    public float direksiyonDuzelmeHizi = 200f;
    //DİREKSYON
    public Texture2D direksiyonTexture;
    //DIREKSIYON X POZISYON
    public int RectX;
    //DIREKSIYON Y POZISYON
    public int RectY;
    /// <summary>
    /// Set at the top of Update from the previous frame's angle, so it lags the wheel by one frame;
    /// range -1 to 1.
    /// </summary>
    [NonSerialized]
    public static float _egim;
    /// <summary>
    /// Degrees, clamped to plus or minus maksimumDonusAcisi while held; OnGUI rotates the wheel by
    /// its negative.
    /// </summary>
    private float direksiyonEgim;
    private bool direksiyonTutuluyor;
    private Rect direksiyonKonum;
    private Vector2 direksiyonMerkez;
    private float direksiyonEskiEgim;
    /// <summary>
    /// Stays -1 until a finger grabs the wheel.
    /// </summary>
    private int parmakId = -1;
    /// <summary>
    /// At 1024 pixels wide the wheel is 256 across; RectX 200 and RectY 200 on a 768-high screen
    /// then give a rect at 72, 440 and a centre of 200, 200 in touch coordinates, with y up.
    /// </summary>
    public virtual void Start()
    {
        //DIREKSIYONBOYUTUZARTA
        direksiyonEbat = Screen.width / 4;
        //DIREKSIYONUNEKRANKONUMU
        direksiyonKonum = new Rect(this.RectX * this.direksiyonEbat / 256 - this.direksiyonEbat / 2, Screen.height - this.RectY * this.direksiyonEbat / 256 - this.direksiyonEbat / 2, this.direksiyonEbat, this.direksiyonEbat);
        //DIREKSIYON KONTROLÜ
        this.direksiyonTutuluyor = false;
        //DIREKSIYONMERKEZI
        this.direksiyonMerkez = new Vector2(this.direksiyonKonum.x + this.direksiyonKonum.width * 0.5f, Screen.height - this.direksiyonKonum.y - this.direksiyonKonum.height * 0.5f);
        //EGIMTA
        this.direksiyonEgim = 0;
    }
    //EGIM
    public virtual float EgimiAl()
    {
        return this.direksiyonEgim / this.maksimumDonusAcisi;
    }
    //guncellemeler
    public virtual void Update()
    {
        mobileDirection._egim = this.direksiyonEgim / this.maksimumDonusAcisi;
        Vector2 parmakPozisyon;
        if (this.direksiyonTutuluyor)
        {
            parmakPozisyon = default(Vector2);
            Touch[] tempTouches = Input.touches;
            for(int i = 0; i < tempTouches.Length; i++)
            {
                if (tempTouches[i].fingerId == this.parmakId)
                {
                    parmakPozisyon = tempTouches[i].position;
                    if (tempTouches[i].phase == TouchPhase.Ended || tempTouches[i].phase == TouchPhase.Canceled)
                    {
                        this.direksiyonTutuluyor = false;
                    }
                }
            }
            // Vector2.Angle is unsigned, so the finger's side of the centre sets the sign:
            // sweeping from 30 to 45 degrees on the right lowers the angle by 15.
            float parmakYonu = Vector2.Angle(Vector2.up, parmakPozisyon - this.direksiyonMerkez);
            // Near the centre the bearing jumps, so the angle only turns beyond 20 pixels.
            if (Vector2.Distance(parmakPozisyon, this.direksiyonMerkez) > 20f)
            {
                if (parmakPozisyon.x > this.direksiyonMerkez.x)
                {
                    this.direksiyonEgim = this.direksiyonEgim - (parmakYonu - this.direksiyonEskiEgim);
                }
                else
                {
                    this.direksiyonEgim = this.direksiyonEgim + (parmakYonu - this.direksiyonEskiEgim);
                }
            }
            if (this.direksiyonEgim > this.maksimumDonusAcisi)
            {
                this.direksiyonEgim = this.maksimumDonusAcisi;
            }
            else if (this.direksiyonEgim < -this.maksimumDonusAcisi)
            {
                this.direksiyonEgim = -this.maksimumDonusAcisi;
            }
            this.direksiyonEskiEgim = parmakYonu;
        }
        else
        {
            Touch[] tempTouches2 = Input.touches;
            for (int j = 0; j < tempTouches2.Length; j++)
            {
                if (tempTouches2[j].phase == TouchPhase.Moved || tempTouches2[j].phase == TouchPhase.Stationary || tempTouches2[j].phase == TouchPhase.Began)
                {
                    // The rect uses GUI coordinates with y down, so the touch's y is flipped
                    // first.
                    if (direksiyonKonum.Contains(new Vector2(tempTouches2[j].position.x, Screen.height - tempTouches2[j].position.y)))
                    {
                        this.direksiyonTutuluyor = true;
                        this.direksiyonEskiEgim = Vector2.Angle(Vector2.up, tempTouches2[j].position - direksiyonMerkez);
                        this.parmakId = tempTouches2[j].fingerId;
                    }
                }
            }
            if (!Mathf.Approximately(0f, this.direksiyonEgim))
            {
                // At 200 degrees per second and 0.02 s this step is 4, so an angle of 3 snaps to
                // zero.
                float direksiyonAci = this.direksiyonDuzelmeHizi * Time.deltaTime;
                if (Mathf.Abs(direksiyonAci) > Mathf.Abs(this.direksiyonEgim))
                {
                    this.direksiyonEgim = 0;
                }
                else if (this.direksiyonEgim > 0f)
                {
                    this.direksiyonEgim -= direksiyonAci;
                }
                else
                {
                    this.direksiyonEgim += direksiyonAci;
                }
            }
        }
    }
    //DiregsiyonçizimiLol
    public virtual void OnGUI()
    {
        Matrix4x4 olusanMatris = GUI.matrix;
        GUIUtility.RotateAroundPivot(-this.direksiyonEgim, this.direksiyonKonum.center + this.deltaPivot);
        GUI.DrawTexture(this.direksiyonKonum, this.direksiyonTexture);
        // Restoring the matrix keeps later GUI drawing unrotated.
        GUI.matrix = olusanMatris;
    }
    virtual public void Main()
    {}
}
