using System; using System.Collections.Generic;

/**
  * 名前つきの文字列と整数を、型ごと 1 つの文字列にまとめ、また元に戻す。
  * Each entry is key=type+value, 's' for a string and 'i' for an int, escaped and joined by '&'.
  */
public class zFoxDataPackString {
	Dictionary<string, object> data = new Dictionary<string, object>();

	public void Add( string key, string value ) {
		data[key] = value;
	}

	public void Add( string key, int value ) {
		data[key] = value;
	}

	public string EncodeDataPackString() {
		List<string> items = new List<string>();
		foreach ( KeyValuePair<string, object> item in data ) {
			items.Add( string.Format( "{0}={1}{2}", Uri.EscapeDataString( item.Key ), ( item.Value is int ) ? "i" : "s", Uri.EscapeDataString( item.Value.ToString() ) ) );
		}
		return string.Join( "&", items.ToArray() );
	}

	// A malformed entry throws, as the caller expects.
	public void DecodeDataPackString( string pack ) {
		data.Clear();
		foreach ( string item in pack.Split( new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries ) ) {
			string[] pair = item.Split( '=' );
			string value = Uri.UnescapeDataString( pair[1].Substring( 1 ) );
			data[Uri.UnescapeDataString( pair[0] )] = ( pair[1][0] == 'i' ) ? (object)int.Parse( value ) : value;
		}
	}

	// The value as added, or null when the key is missing.
	public object GetData( string key ) {
		object value;
		data.TryGetValue( key, out value );
		return value;
	}
}
