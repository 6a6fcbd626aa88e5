using System.Collections;
using EltaTix;

namespace stdimage
{
	/// <summary>
	/// Descrizione di riepilogo per PictureLoader.
	/// </summary>
	public class PictureLoader: ILoader
	{
		public override string Description
		{
			get
			{
				return "Pictures";
			}
		}

		public override string TypeFilter
		{
			get
			{
				// Matches every file; loadImages decides whether it is a picture.
				return "*.*";
			}
		}

		/// <summary>
		/// Carica le immagini.
		/// </summary>
		/// <param name="fileName">
		/// file immagine o breviario
		/// </param>
		/// <param name="imageCollection">
		/// raccolta delle immagini caricate
		/// </param>
		/// <returns>
		/// numero di immagini caricate o 0 se non può
		/// caricare il file
		/// </returns>
		public override int loadImages(string fileName, ref ArrayList imageCollection, ref ArrayList headers)
		{
			// invia l'immagine caricata con successo
			try
			{
				imageCollection.Add(new PictureSource(fileName));
				return 1;
			}
			catch
			{
				// Any exception from building the PictureSource is swallowed, so the collection
				// stays unchanged and the caller sees 0.
				return 0;
			}
		}
	}
}
