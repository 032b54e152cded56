namespace KsiegaGosci {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="KsiegaGosci")]
	public class KsiegaGosciDataContext : System.Data.Linq.DataContext {

		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		public KsiegaGosciDataContext() :
				base(global::System.Configuration.ConfigurationManager.ConnectionStrings["KsiegaGosciConnectionString"].ConnectionString, mappingSource) {
		}

		public KsiegaGosciDataContext(string connection) :
				base(connection, mappingSource) {
		}

		public KsiegaGosciDataContext(System.Data.IDbConnection connection) :
				base(connection, mappingSource) {
		}

		public KsiegaGosciDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource) {
		}

		public KsiegaGosciDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) :
				base(connection, mappingSource) {
		}
		
		public System.Data.Linq.Table<Wpis> Wpis {
			get {
				return this.GetTable<Wpis>();
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Wpisy")]
	public class Wpis : INotifyPropertyChanging, INotifyPropertyChanged {

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		private int _ID;

		private string _NazwaUżytkownika;

		private string _Treść;

		private System.DateTime _Data;

		private string _AdresIP;
		
		public Wpis() {
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ID", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int ID {
			get {
				return this._ID;
			}

			set {
				if ((this._ID != value)) {
					this.SendPropertyChanging();
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NazwaUżytkownika", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string NazwaUżytkownika {
			get {
				return this._NazwaUżytkownika;
			}

			set {
				if ((this._NazwaUżytkownika != value)) {
					this.SendPropertyChanging();
					this._NazwaUżytkownika = value;
					this.SendPropertyChanged("NazwaUżytkownika");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Treść", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string Treść {
			get {
				return this._Treść;
			}

			set {
				if ((this._Treść != value)) {
					this.SendPropertyChanging();
					this._Treść = value;
					this.SendPropertyChanged("Treść");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Data", DbType="DateTime NOT NULL")]
		public System.DateTime Data {
			get {
				return this._Data;
			}

			set {
				if ((this._Data != value)) {
					this.SendPropertyChanging();
					this._Data = value;
					this.SendPropertyChanged("Data");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AdresIP", DbType="NVarChar(16) NOT NULL", CanBeNull=false)]
		public string AdresIP {
			get {
				return this._AdresIP;
			}

			set {
				if ((this._AdresIP != value)) {
					this.SendPropertyChanging();
					this._AdresIP = value;
					this.SendPropertyChanged("AdresIP");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			if ((this.PropertyChanging != null)) {
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(String propertyName) {
			if ((this.PropertyChanged != null)) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
