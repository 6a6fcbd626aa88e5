/*
 * Internal helpers used by the library: random request ids, checks on a signed XML token, expiry
 * checks on time stamps, and formatting of the four-part application id. A token is checked in two
 * separate steps: IsSignatureValid verifies the XML signature against the certificate embedded in
 * the token, and IsCertificateValid checks that this certificate chains through the expected CAs,
 * whose thumbprints are in AdpConstants. The only shared mutable state is the static random
 * generator, which is created lazily.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace com.intel.adp
{
	/// <summary>
	/// Helper functions used internally.
	/// </summary>
	internal class Utilities
	{
		/// <summary>
		/// Created on the first GetRandomID call; its seed is the millisecond part of the current
		/// time, a value from 0 to 999.
		/// </summary>
		private static Random m_RandomGenerator = null;

		/// <summary>
		/// Base64-encoded certificate data that IsCertificateValid adds to the store for the
		/// duration of a chain build and then removes again.
		/// </summary>
		private static string rootcert = "MIIDIDCCAomgAwIBAgIENd70zzANBgkqhkiG9w0BAQUFADBOMQswCQYDVQQGEwJVUzEQMA4GA1UEChMHRXF1aWZheDEtMCsGA1UECxMkRXF1aWZheCBTZWN1cmUgQ2VydGlmaWNhdGUgQXV0aG9yaXR5MB4XDTk4MDgyMjE2NDE1MVoXDTE4MDgyMjE2NDE1MVowTjELMAkGA1UEBhMCVVMxEDAOBgNVBAoTB0VxdWlmYXgxLTArBgNVBAsTJEVxdWlmYXggU2VjdXJlIENlcnRpZmljYXRlIEF1dGhvcml0eTCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEAwV2xWGcIYu6gmi0fCG2RFGiYCh7+2gRvE4RiIcPRfM6fBeC4AfBONOziipUEZKzxa1NfBbPLZ4C/QgKO/t0BCezhABRP/PvwDN1Dulsr4R+AcJkVV5MW8Q+XarfCaCMczE1ZMKxRHjuvK9buY0V7xdlfUNLjUA86iOe/FP3gx7kCAwEAAaOCAQkwggEFMHAGA1UdHwRpMGcwZaBjoGGkXzBdMQswCQYDVQQGEwJVUzEQMA4GA1UEChMHRXF1aWZheDEtMCsGA1UECxMkRXF1aWZheCBTZWN1cmUgQ2VydGlmaWNhdGUgQXV0aG9yaXR5MQ0wCwYDVQQDEwRDUkwxMBoGA1UdEAQTMBGBDzIwMTgwODIyMTY0MTUxWjALBgNVHQ8EBAMCAQYwHwYDVR0jBBgwFoAUSOZo+SvSspXXR9gjIBBPM5iQn9QwHQYDVR0OBBYEFEjmaPkr0rKV10fYIyAQTzOYkJ/UMAwGA1UdEwQFMAMBAf8wGgYJKoZIhvZ9B0EABA0wCxsFVjMuMGMDAgbAMA0GCSqGSIb3DQEBBQUAA4GBAFjOKer89961zgK5F7WF0bnj4JXMJTENAKaSbn+2kmOeUJXRmm/kEd5jhW6Y7qj/WsjTVbJmcVfewCHrPSqnI0kBBIZCe/zuf6IWUrVnZ9NA2zsmWLIodz2uFHdh1voqZiegDfqnc1zqcPGUIWVEX/r87yloqaKHee9570+sB3c4";
		private static string IntelPolicy = "MIIDPTCCAqagAwIBAgIDBbD/MA0GCSqGSIb3DQEBBQUAME4xCzAJBgNVBAYTAlVTMRAwDgYDVQQKEwdFcXVpZmF4MS0wKwYDVQQLEyRFcXVpZmF4IFNlY3VyZSBDZXJ0aWZpY2F0ZSBBdXRob3JpdHkwHhcNMDYwMjE2MTgwMTMwWhcNMTYwMjE5MTgwMTMwWjBSMQswCQYDVQQGEwJVUzEaMBgGA1UEChMRSW50ZWwgQ29ycG9yYXRpb24xJzAlBgNVBAMTHkludGVsIEV4dGVybmFsIEJhc2ljIFBvbGljeSBDQTCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAMGl39c5v1BWoRnyZDXTjZN04ircBMMixXbEPK3fTIvIxHlaO26zRufcH6F7z0GI078s/r6sXMTCUPnk+Vf4csYgp400b3t2rJzfQUSURSNnNNkWrY3h7eRUn9cAQSAA3NXy/2qnupbDG6A+B9zfP0GRii34KJ+jN7Ectv+ERmP7IhIJTrWRFm+5JDQTXXJgvh1GByCUl5oejehfnuu8hyRouxhXn/UCP5HwMzU+mT3rldAAqwd+fJPsLhLnRPiVWfiXPfrA501mf/N6AbXOnjWWehMV9Pgq4pUkfnHtgPWnopuAkIoui+e6Ma6iGq4E191cqlmS/Pqka/6ILUdrAl0CAwEAAaOBoDCBnTAOBgNVHQ8BAf8EBAMCAQYwHQYDVR0OBBYEFBrGDErER2+o260r8PRWBqPtN1QMMDoGA1UdHwQzMDEwL6AtoCuGKWh0dHA6Ly9jcmwuZ2VvdHJ1c3QuY29tL2NybHMvc2VjdXJlY2EuY3JsMB8GA1UdIwQYMBaAFEjmaPkr0rKV10fYIyAQTzOYkJ/UMA8GA1UdEwEB/wQFMAMBAf8wDQYJKoZIhvcNAQEFBQADgYEAExA4raRUpUiVRbAtN3LAn57Y748L+5CW0rYXeVHKs98Gfr206Qg/hKAMk5+zHKhsis8t7vmQEvD4OibXc4EOn8QxklnUKCVB9VXxyj2ZPdpkyNIYZCIyCQktHeMx+v3TR9dkqPld6oIn4k/SYSEkYR1UJj4UWWSwmNXzp8OurVA=";
		private static string IntelIssuing = "MIIFijCCBHKgAwIBAgIKYSCKYgAAAAAACDANBgkqhkiG9w0BAQUFADBSMQswCQYDVQQGEwJVUzEaMBgGA1UEChMRSW50ZWwgQ29ycG9yYXRpb24xJzAlBgNVBAMTHkludGVsIEV4dGVybmFsIEJhc2ljIFBvbGljeSBDQTAeFw0wOTA1MTUxOTI3MjZaFw0xNTA1MTUxOTM3MjZaMFYxCzAJBgNVBAYTAlVTMRowGAYDVQQKExFJbnRlbCBDb3Jwb3JhdGlvbjErMCkGA1UEAxMiSW50ZWwgRXh0ZXJuYWwgQmFzaWMgSXNzdWluZyBDQSAzQjCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAKQEM1Wn9TU9vc9C+/Tc7KB+eiYElmrcEWE32WUdHvWG+IcQHVQsikTmMyKKojNLw2B5s6Iekc8ivDo/wCfjZzX9JyftMnc+AArc0la87Olybzm8K9jXEfTBvTnUSFSiI9ZYefITdiUgqlAFuljFZEHYKYtLuhrRacpmQfP4mV63NKdc2bT804HRf6YptZFa4k6YN94zlrGNrBuQQ74WFzz/jLBusbUpEkro6Mu/ZYFOFWQrV9lBhF9Ruk8yN+3N6n9fUo/qBigiF2kEn9xVh1ykl7SCGL2jBUkXx4qgV27a6Si8lRRdgrHGtN/HWnSWlLXTH5l575H4Lq++77OFv38CAwEAAaOCAlwwggJYMA8GA1UdEwEB/wQFMAMBAf8wHQYDVR0OBBYEFA7GKvdZsggQkCVvw939imYxMCvFMAsGA1UdDwQEAwIBhjASBgkrBgEEAYI3FQEEBQIDAQABMCMGCSsGAQQBgjcVAgQWBBQ5oFY2ekKQ/5Ktim+VdMeSWb4QWTAZBgkrBgEEAYI3FAIEDB4KAFMAdQBiAEMAQTAfBgNVHSMEGDAWgBQaxgxKxEdvqNutK/D0Vgaj7TdUDDCBvQYDVR0fBIG1MIGyMIGvoIGsoIGphk5odHRwOi8vd3d3LmludGVsLmNvbS9yZXBvc2l0b3J5L0NSTC9JbnRlbCUyMEV4dGVybmFsJTIwQmFzaWMlMjBQb2xpY3klMjBDQS5jcmyGV2h0dHA6Ly9jZXJ0aWZpY2F0ZXMuaW50ZWwuY29tL3JlcG9zaXRvcnkvQ1JML0ludGVsJTIwRXh0ZXJuYWwlMjBCYXNpYyUyMFBvbGljeSUyMENBLmNybDCB4wYIKwYBBQUHAQEEgdYwgdMwYwYIKwYBBQUHMAKGV2h0dHA6Ly93d3cuaW50ZWwuY29tL3JlcG9zaXRvcnkvY2VydGlmaWNhdGVzL0ludGVsJTIwRXh0ZXJuYWwlMjBCYXNpYyUyMFBvbGljeSUyMENBLmNydDBsBggrBgEFBQcwAoZgaHR0cDovL2NlcnRpZmljYXRlcy5pbnRlbC5jb20vcmVwb3NpdG9yeS9jZXJ0aWZpY2F0ZXMvSW50ZWwlMjBFeHRlcm5hbCUyMEJhc2ljJTIwUG9saWN5JTIwQ0EuY3J0MA0GCSqGSIb3DQEBBQUAA4IBAQCxtQEHchVQhXyjEqtMVUMe6gkmPsIczHxSeqNbo9dsD+6xbT65JT+oYgpIAtfEsYXeUJu1cChqpb22U5bMAz7eaQcW5bzefufWvA6lg2048B8oczBj/q+5P5NpYrUO8jOmN4jTjfJq3ElZ7yFWpy7rB3Vm/aN6ATYqWfMbS/xfh+JCxmH3droUmMJI0/aZJHsLtjbjFnNsHDNrJZX1vxlM78Lb1hjskTENPmhbVbfTj5i/ZGnhv4tmI8QZPCNtcegXJrfhRl2D9bWpdTOPrWiLDUqzy1Z6KL7TcOS/PCl8RHCJXkPau/thTQCpIoDa2+c+3XA++gRTfAQ4svTO260N";

		/// <summary>
		/// Creates a random id in the form xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx.
		/// </summary>
		/// <returns>random id</returns>
		public static String GetRandomID()
		{
			if (m_RandomGenerator == null)
			{
				m_RandomGenerator = new Random(DateTime.Now.Millisecond);
			}

			// Eight 4-digit blocks in an 8-4-4-4-12 layout give a 36-character id, for example
			// "00ab1f3c-...".
			return NextHexBlock() + NextHexBlock()
				+ "-" + NextHexBlock()
				+ "-" + NextHexBlock()
				+ "-" + NextHexBlock()
				+ "-" + NextHexBlock() + NextHexBlock() + NextHexBlock();
		}

		private static String NextHexBlock()
		{
			// "x4" gives lowercase hex padded to four digits, so 171 becomes "00ab".
			return m_RandomGenerator.Next(65535).ToString("x4");
		}

		/// <summary>
		/// Verifies the XML signature of a token.
		/// </summary>
		/// <param name="TokenXML">signed token</param>
		/// <returns>true if the signature is valid</returns>
		public static bool IsSignatureValid(XmlDocument TokenXML)
		{
			bool isValid = false;
			// A null document counts as invalid instead of throwing.
			if (TokenXML == null)
			{
				return false;
			}

			try
			{
				SignedXml signedXml = new SignedXml(TokenXML);
				XmlNodeList signatureNodes = TokenXML.GetElementsByTagName("Signature");
				// Zero or several Signature elements are treated as a failure; the exception is
				// turned into false by the catch below.
				if (signatureNodes.Count != 1)
				{
					throw new CryptographicException("Verify failed");
				}
				signedXml.LoadXml(signatureNodes[0] as XmlElement);

				// The signature must be made with the key of the token certificate,
				// the same certificate whose chain IsCertificateValid checks.
				XmlNodeList certificateNodes = TokenXML.GetElementsByTagName("X509Certificate");
				if (certificateNodes.Count < 1)
				{
					throw new CryptographicException("Verify failed");
				}
				// The certificate is read as base64 text from the first X509Certificate element.
				X509Certificate2 tokenCertificate = new X509Certificate2(Convert.FromBase64String(certificateNodes[0].InnerXml));
				// With verifySignatureOnly true, only the signature is checked against the
				// certificate's public key; whether the certificate itself is trusted is left to
				// IsCertificateValid.
				isValid = signedXml.CheckSignature(tokenCertificate, true);
			}
			catch (Exception)
			{
				// Any exception, whether a malformed document, bad base64 or a failed load, makes
				// the result false.
				isValid = false;
			}
			return isValid;
		}

		/// <summary>
		/// Verifies that the certificate of a token chains up to the expected issuing and policy CAs.
		/// </summary>
		/// <param name="TokenXML">signed token</param>
		/// <returns>true if the certificate chain is valid</returns>
		public static bool IsCertificateValid(XmlDocument TokenXML)
		{
			bool isValid = false;
			if (TokenXML == null)
			{
				return false;
			}

			try
			{
				// The parameterless X509Store is the current user's personal store; it is opened
				// read-write because the embedded certificates are added to it so the chain
				// builder can find them.
				X509Store store = new X509Store();
				store.Open(OpenFlags.ReadWrite);
				store.Add(new X509Certificate2(Convert.FromBase64String(rootcert)));
				store.Add(new X509Certificate2(Convert.FromBase64String(IntelPolicy)));
				store.Add(new X509Certificate2(Convert.FromBase64String(IntelIssuing)));

				XmlNodeList certificateNodes = TokenXML.GetElementsByTagName("X509Certificate");
				// If the token has no X509Certificate element, the failing access below is caught
				// and the method returns false.
				String tokenCertificateData = certificateNodes[0].InnerXml;
				X509Certificate2 tokenCertificate = new X509Certificate2(Convert.FromBase64String(tokenCertificateData));

				X509Chain chain = new X509Chain();
				// The chain is built without revocation checking, and only the positions and
				// thumbprints of the built chain decide the result.
				chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				chain.Build(tokenCertificate);

				// The token certificate is element 0, so the issuing CA must sit at index 1 and
				// the policy CA at index 2; a chain shorter than four elements is never accepted.
				if (chain.ChainElements.Count >= 4)
				{
					isValid = chain.ChainElements[1].Certificate.Thumbprint == AdpConstants.szIntelIssuingCA_TP
						&& chain.ChainElements[2].Certificate.Thumbprint == AdpConstants.szIntelPolicyCA_TP;
				}

				// Removing the certificates added above
				store.Remove(new X509Certificate2(Convert.FromBase64String(rootcert)));
				// Freshly decoded copies are passed to Remove, which matches them against the
				// certificates added earlier.
				store.Remove(new X509Certificate2(Convert.FromBase64String(IntelPolicy)));
				store.Remove(new X509Certificate2(Convert.FromBase64String(IntelIssuing)));
				chain.Reset();
				store.Close();
			}
			catch (Exception)
			{
				isValid = false;
			}
			return isValid;
		}

		/// <summary>
		/// Checks whether a time stamp lies in the past. Unparsable time stamps count as expired.
		/// </summary>
		/// <param name="time_stamp">time stamp to check</param>
		/// <returns>true if expired</returns>
		public static bool IsExpired(String time_stamp)
		{
			// TryParse reads the text using the current culture.
			DateTime timeStamp;
			if (DateTime.TryParse(time_stamp, out timeStamp))
			{
				// A parsed time earlier than the current UTC time counts as expired; for example,
				// "2000-01-01" returns true.
				return timeStamp.CompareTo(DateTime.UtcNow) < 0;
			}
			// Null or unparsable text counts as expired.
			return true;
		}

		/// <summary>
		/// Formats four uints as a GUID-like string.
		/// </summary>
		public static String UInt32x4ToString(UInt32 idp0, UInt32 idp1, UInt32 idp2, UInt32 idp3)
		{
			// The four values become uppercase 8-digit hex, giving 33 characters with a single
			// dash after the first part; for ADP_DEBUG_APPLICATIONID this is "11111111-" followed
			// by 24 ones.
			String result = idp0.ToString("X8") + "-" + idp1.ToString("X8") + idp2.ToString("X8") + idp3.ToString("X8");
			// Each insert shifts later characters by one, so indices 13, 18 and 23 already allow
			// for the dashes added before them. The result is
			// "11111111-1111-1111-1111-111111111111".
			result = result.Insert(13, "-");
			result = result.Insert(18, "-");
			result = result.Insert(23, "-");
			return result;
		}
	}
}
