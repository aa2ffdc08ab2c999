/*
 * Maps lower-cased audio file names to CAudioUnit entries, each giving an offset and a length
 * inside an audio archive in the VoiceOver folder, and plays clips through the winmm sound
 * functions. The table itself is saved and restored with BinaryFormatter. Deserialize also deletes
 * the folder when the archive's creation time differs from a fixed value. PlayAudio chooses
 * between a loose file in the folder and a slice of the archive, and the static PlaySound
 * overloads turn boolean options into sound flags before calling winmm.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace AutoTest
{
	/// <summary> Provides access to low level facilities in the machine to enble audio data to be played</summary>
	[Serializable]
	public class CVoiceOver:Hashtable
	{
		#region constructors
		public CVoiceOver()
		{
		}

		/// <summary> Deserialization constructor; Remote is read back when the table was saved with it</summary>
		public CVoiceOver(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context): base (info, context)
		{
			foreach (System.Runtime.Serialization.SerializationEntry entry in info)
				if (entry.Name == "Remote")
					m_bRemote = (bool) entry.Value;
		}
		#endregion
	
		#region variables
		private string m_sLanguage;	// language of the voice-over
		/// <summary> Flags that audio is played from individual files rather than from the audio archive</summary>
		private bool m_bRemote;

		/// <summary>
		/// Admin is not saved, so a loaded table always starts with it false.
		/// </summary>
		[NonSerialized]
		private bool m_bAdmin;
		#endregion

		// low level method to play sound
		[DllImport("winmm.dll")]
		private static extern int sndPlaySoundA ( string lpszSoundName, int uFlags );
		[DllImport("winmm.dll")]
		static extern int PlaySound(byte[] pszSound, IntPtr hMod, int fdwSound);

		#region properties
		public string Language
		{
			set{m_sLanguage = value;}
			get{return m_sLanguage;}
		}
		public bool Remote
		{
			get{return m_bRemote;}
			set{m_bRemote = value;}
		}

		public bool Admin
		{
			get{return m_bAdmin;}
			set{m_bAdmin = value;}
		}
		#endregion

		#region methods
		/// <summary> Hashtable saves only its entries, so Remote is saved beside them</summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("Remote", m_bRemote);
		}

		/// <summary> Serializes this object to disk</summary>
		public bool Serialize()
		{
			bool bAns = true;
			string sSerialized = "VoiceOver/aa00002.bin";
			// FileMode.Create replaces any earlier file; only serialization errors are caught, and
			// they are reported as false.
			FileStream fsSave = new FileStream(sSerialized,FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				bf.Serialize (fsSave,this);
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				MessageBox.Show("VoiceOver failed to serialize. Reason: " + e.Message);
				bAns = false;
			}
				
			finally
			{
				if (fsSave != null) fsSave.Close();
			}
			return bAns;
			}

			/// <summary> Loads the serialised voiceover and sets the language tag given</summary>
			public static CVoiceOver Deserialize(string sLanguage)
			{
				CVoiceOver oVoiceOver = null;

				// Determine whether to remove remote VOICEOVER directory
				DateTime dtRelease = new DateTime(2006,11,6);
				string sRemoteFolderName = "VoiceOver";
				string sExamplePath = sRemoteFolderName + "/aa00001.bin";
				// If the archive's creation time is not exactly the fixed release time, the whole
				// VoiceOver folder is deleted recursively, so nothing is loaded and null is
				// returned.
				if (File.Exists (sExamplePath))
				{				
					if(File.GetCreationTime(sExamplePath)!=dtRelease)
					{
						Directory.Delete(sRemoteFolderName,true);
					}
				}

				// Access stored voice over if already deserialised
				if (Directory.Exists(sRemoteFolderName))
				{												
					string sSerialized = "VoiceOver/aa00002.bin";
					FileStream fsLoad = null;
					try
					{
						fsLoad = new FileStream(sSerialized,FileMode.Open);
						BinaryFormatter bf = new BinaryFormatter();
				
						// Reset the file pointer to the head
						fsLoad.Position = 0;

						// Call to deserialize the data from a file
						oVoiceOver = (CVoiceOver) bf.Deserialize (fsLoad);
						// Language is applied after loading, so the stored value is replaced by
						// the argument.
						oVoiceOver.Language = sLanguage;
					}
					catch (System.Runtime.Serialization.SerializationException e)
					{
						MessageBox.Show("VoiceOver failed to deserialize. Reason: " + e.Message);
						oVoiceOver = null;
					}
					catch (Exception e)
					{
						MessageBox.Show("Error: " + e.Message) ;
						oVoiceOver = null;
					}
					finally
					{
						if (fsLoad != null) fsLoad.Close();
					}
				}
				return oVoiceOver;
			}

			/// <summary> Play according to the user instruction the content of a file or a content retrieved from an 
			/// index</summary>
		public void PlayAudio( string sFilename )
		{
			FileStream fs = null;
			try
			{
				string sRemoteDir = "VoiceOver";
			
				// This test passes onto the overloaded function directly
				if (Admin || (Remote && File.Exists (sRemoteDir + "/" + sFilename)))
					PlaySound(sRemoteDir + "/" + sFilename,true,true,true,false,false);
				else if (!Remote)
				{
					// get unit descriptor
					string sLoweredCase = sFilename.ToLower();
					// Names are lower-cased before lookup, so entries match only if they were
					// stored lower-cased; an unknown name plays nothing.
					CAudioUnit oAudio = (CAudioUnit) this[sLoweredCase];
					if (oAudio !=null)
					{
						// Open the audio archive
						sRemoteDir += "/aa00001.bin";
						fs = new FileStream(sRemoteDir,FileMode.Open,FileAccess.Read);
						
						// Set required position of file and read portion constructing appropriate granular structure to audio file
						fs.Position= oAudio.Index;
						BinaryReader br = new BinaryReader(fs);
						byte[] arrAudio = br.ReadBytes((int) oAudio.Length);
						PlaySound(arrAudio,true,true,true,false,false);
					}
				}
			}
			catch(Exception e)
			{
				// Any failure, including a missing archive, is shown to the user instead of
				// propagating, and the stream is still closed.
				MessageBox.Show("Playing audio fails ; Reason: " + e.Message);
			}
			finally
			{
				if (fs!=null)
					fs.Close();
			}
		}
		#endregion

		#region PlaySound
		/// <summary> Wrapper method for overloaded PlaySound method. Plays an in memory form of the file structure</summary>
		public static int PlaySound(byte[] audio, bool bSynchronous, bool bIgnoreErrors)
		{
			return PlaySound(audio,bSynchronous,bIgnoreErrors,false,false,false);
		}

		/// <summary> PlaySound wrapper method to play a sound held in memory</summary>
		public static int PlaySound(byte[] audio,bool bSynchronous,
			bool bIgnoreErrors,bool bNoDefault,bool bLoop,bool bNoStop)
		{
			// SND_MEMORY				The pszSound parameter points to a sound loaded in memory
			
			// Calculate behavioural structure of the wave function
			int iFlags = (int) (SoundFlags.SND_MEMORY);
			// SND_MEMORY is always set, and each option adds its flag at most once, so the sum
			// acts as a bitwise OR.
			if (!bSynchronous)
				iFlags+= (int) (SoundFlags.SND_ASYNC);
			if (bNoDefault)
				iFlags+= (int) (SoundFlags.SND_NODEFAULT);
			if (bLoop)
				iFlags+= (int) (SoundFlags.SND_LOOP);
			if (bNoStop)
				iFlags += (int) (SoundFlags.SND_NOSTOP);
			try
			{
				
				// With bIgnoreErrors set, an exception from the native call becomes a 0 result;
				// otherwise it is rethrown.
				return PlaySound(audio,IntPtr.Zero,iFlags);
			}
			catch(Exception ex)
			{
				if(!bIgnoreErrors)
					throw ex;
				else
					return 0;
			}
		}

		/// <summary> Wrapper method for overloaded method</summary>
		public static int PlaySound(string sSoundFile, bool bSynchronous, bool bIgnoreErrors)
		{
			return PlaySound(sSoundFile,bSynchronous,bIgnoreErrors,false,false,false);
		}

		/// <summary> Plays a wav file. If the file is not found, the application's startup directory
		///		 and the Windows media directory are searched, with and without a .wav extension.
		/// </summary>
		/// <param name="sSoundFile">The File Name of the wav file to play</param>
		/// <param name="bSynchronous">Should this call block until the sound has finished playing</param>
		/// <param name="bIgnoreErrors">Ignores and supresses any exceptions thrown, return 0 on error</param>
		/// <param name="bNoDefault">Do not use the default sound - won't play default
		///		 Windows sound if sound file was not found
		/// </param>
		/// <param name="bLoop">Sets the sound up for looping - must be set with non synchronous</param>
		/// <param name="bNoStop">Don't stop any currently playing sounds to play this one</param>
		public static int PlaySound(string sSoundFile, bool bSynchronous,
			bool bIgnoreErrors,bool bNoDefault,bool bLoop,bool bNoStop)
		{
			// Validate/attempt to locate sSoundFile
			if(!File.Exists(sSoundFile))
			{
				// Get the Windows directory
				string sMap = System.IO.Directory.GetParent(Environment.SystemDirectory).FullName;
				// The Windows folder is taken as the parent of the system folder, so
				// C:\Windows\System32 gives C:\Windows\, with the trailing backslash forced.
				if(sMap.Substring (sMap.Length-1,1)!="\\")
					// Force terminate character on last directory name
					sMap += "\\";
				
				// Search order is the startup folder, then the startup folder with .wav, then the
				// Windows media folder, then the media folder with .wav; if none exists and errors
				// are ignored, the name is passed on unchanged.
				if(File.Exists(Application.StartupPath+"\\"+sSoundFile))
					sSoundFile = Application.StartupPath+"\\"+sSoundFile;
				else if(File.Exists (Application.StartupPath+"\\"+sSoundFile+".wav"))
					sSoundFile = Application.StartupPath+"\\"+sSoundFile+".wav";
				else if (File.Exists(sMap+"media\\"+sSoundFile))
					sSoundFile = sMap + "media\\"+sSoundFile;
				else if (File.Exists(sMap + "media\\"+sSoundFile+".wav"))
					sSoundFile = sMap + "media\\"+sSoundFile+".wav";
				else
					if(!bIgnoreErrors)
					throw new System.IO.FileNotFoundException("Sound file doesn't exist.");
			}

			// SND_ASYNC = 1, Synchronous is called if bSynchronous = true
			int iFlags =0;
			if (!bSynchronous)
				iFlags=(int)SoundFlags.SND_ASYNC;

			// SND_NODEFAULT = 2 - Silence (not a beep) if the sound cannot be found
			if (bNoDefault)
				iFlags = iFlags + (int)SoundFlags.SND_NODEFAULT;

			// SND_LOOP = 8 - Must be combined with SND_ASYNC flag
			if (bLoop)
				iFlags = iFlags + (int)SoundFlags.SND_LOOP;
				
			// SND_NOSTOP = 16 - fail is a sound is currently playing
			if (bNoStop)
				iFlags = iFlags + (int)SoundFlags.SND_NOSTOP;

			try
			{		
				// Returns the result of the winmm call.
				return sndPlaySoundA(sSoundFile,iFlags);
			}
			catch(Exception ex)
			{
				if(!bIgnoreErrors)
					throw ex;
				else
					return 0;
			}
		}
	}
	#endregion
}
