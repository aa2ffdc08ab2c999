/*
 * Indexes pictures stored inside one combined file: a Hashtable from lower-case file name to a
 * CPicture giving the byte offset and length in pics/aardvark1.bin. The index itself is saved to
 * and loaded from pics/aardvark.bin with BinaryFormatter. PaintPicture reads one picture's bytes
 * from that combined file, or in admin mode from a separate file, and shows it in a PictureBox.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AutoTest
{
  [Serializable]
  public class CPictureGallery : Hashtable
  {
    /// <summary>
    /// NonSerialized, so a loaded gallery is out of admin mode until Admin is set.
    /// </summary>
    [NonSerialized]
    private bool m_bAdmin;                        // true if in Admin

    public CPictureGallery() : base()
    {}
    /// <summary>
    /// Hashtable implements ISerializable, so BinaryFormatter rebuilds this derived type through
    /// this constructor.
    /// </summary>
    public CPictureGallery(SerializationInfo info, StreamingContext context) : base(info, context) 
    {}
    public bool Admin
    {
      get
      {
        return m_bAdmin;
      }
      set
      {
        m_bAdmin = value;
      }
    }
    public bool Serialize()
    {
      //serializes the object
      bool bSuccess = true;
      string sFullPath = "pics/aardvark.bin";
      FileStream outFileStream = new FileStream(sFullPath, FileMode.Create);
      try
      {
        BinaryFormatter bFormatter = new BinaryFormatter();
        bFormatter.Serialize(outFileStream, this);
      }
      catch (System.Runtime.Serialization.SerializationException ex)
      {
        MessageBox.Show("Picture gallery failed to serialize. Reason: " + ex.Message);
        bSuccess = false;
      }
      finally
      {
        outFileStream.Close();
      }
      return bSuccess;
    }
    /// <summary>
    /// The file is opened inside the try, so a missing file is reported and gives null.
    /// </summary>
    public static CPictureGallery Deserialize()
    {
      //deserializes the object
      CPictureGallery oGallery = null;
      string sFullPath = "pics/aardvark.bin";
      FileStream inFileStream = null;
      try
      {
        inFileStream = new FileStream(sFullPath, FileMode.Open);
        BinaryFormatter bFormatter = new BinaryFormatter();
        inFileStream.Position = 0;
        oGallery = (CPictureGallery)bFormatter.Deserialize(inFileStream);
      }
      catch (System.Runtime.Serialization.SerializationException ex)
      {
        MessageBox.Show("Picture Gallery failed to deserialize. Reason: " + ex.Message);
        oGallery = null;
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error: " + ex.Message);
        oGallery = null; 
      }
      finally
      {
        if (inFileStream != null)
          inFileStream.Close();
      }
      return oGallery;
    }
    public void PaintPicture(string sFileName, PictureBox picBox)
    {
      FileStream bytestream = null;
      try
      {
        string PicturesFolder = "pics/";
        if (m_bAdmin)
        {
          // background opt input as separate bitmaps and not from gallery
          bytestream = File.OpenRead(sFileName);
          BinaryReader brrs = new BinaryReader(bytestream);
          byte[] bt = brrs.ReadBytes((int)bytestream.Length);
          // Bytes go into a MemoryStream because a Bitmap made from a stream needs that stream for
          // its lifetime; the file stream can then close in finally.
          MemoryStream mstr = new MemoryStream(bt);
          mstr.Position = 0;
          if (mstr.CanRead)
          {
            Image imOld = picBox.Image;
            picBox.Image = new Bitmap(mstr);
            // The old image is disposed only after the new one is shown.
            if (imOld != null)
              imOld.Dispose();
          }

        }
        else
        {
          // Lookup is by lower-cased name; a name not in the gallery leaves the picture unchanged.
          string sKey = sFileName.ToLower();
          CPicture oPicture = (CPicture)this[sKey];
          if (oPicture != null)
          {
            // only pics in the gallery
            PicturesFolder += "aardvark1.bin";
            bytestream = new FileStream(PicturesFolder, FileMode.Open);
            // Offset and length come from the index and must match the combined file.
            bytestream.Position = oPicture.Index;
            BinaryReader brrs = new BinaryReader(bytestream);
            byte[] bt = brrs.ReadBytes((int)oPicture.Length);
            MemoryStream mstr = new MemoryStream(bt);
            mstr.Position = 0;
            if (mstr.CanRead)
            {
              Image imOld = picBox.Image;
              picBox.Image = new Bitmap(mstr);
              if (imOld != null)
                imOld.Dispose();
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        // Any failure is shown in a message box and not rethrown.
        MessageBox.Show("Painting picture fails ; Reason: " + ex.Message);
      }
      finally
      {
        if (bytestream != null)
          bytestream.Close();
      }
    }
  }
}
