#!/usr/bin/env python3
"""Generates src/Models/ezTicket.{csdl,ssdl,msl} and the table part of src/App_Data/ezTicket.sql
from the entity classes in src/Models (EF6 database-first metadata, SQL Server store types)."""
import re, os, sys, glob, json
ROOT = sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), '..')
M = os.path.join(ROOT, 'src/Models')
CFG = json.load(open(os.path.join(os.path.dirname(__file__), 'genmodel.json')))
KEYS = CFG.get('keys', {})
FKS = CFG.get('fks', {})          # "Class.Nav": "FKProp"
INV = CFG.get('inverse', {})      # "Class.Collection": "OtherClass.Nav"
SKIPNAV = set(CFG.get('skipnav', []))
FUNCS = CFG.get('functions', [])  # function import names
DEC = CFG.get('decimal', {})      # "Class.Prop": [p, s]
STRLEN = CFG.get('strlen', {})

ctx = open(os.path.join(M, 'ezTicketEntities.cs')).read()
dbsets = re.findall(r'DbSet<(\w+)>\s+(\w+)\s*\{', ctx)
setname = {t: n for t, n in dbsets}

prop_re = re.compile(r'public\s+(?:virtual\s+)?([\w.<>\[\]?]+)\s+(\w+)\s*\{\s*get;\s*set;\s*\}')
classes = {}
for f in glob.glob(os.path.join(M, '*.cs')):
    s = open(f, encoding='utf-8-sig').read()
    for cm in re.finditer(r'public partial class (\w+)', s):
        name = cm.group(1)
        # class body: naive brace matching
        i = s.index('{', cm.end()); depth = 0; j = i
        while True:
            if s[j] == '{': depth += 1
            elif s[j] == '}':
                depth -= 1
                if depth == 0: break
            j += 1
        body = s[i:j]
        props = classes.setdefault(name, [])
        for t, n in prop_re.findall(body):
            props.append((t.replace('System.', ''), n))

SCALAR = {'Guid': ('uniqueidentifier', 'Guid'), 'string': ('nvarchar', 'String'), 'int': ('int', 'Int32'),
          'long': ('bigint', 'Int64'), 'short': ('smallint', 'Int16'), 'byte': ('tinyint', 'Byte'),
          'bool': ('bit', 'Boolean'), 'decimal': ('decimal', 'Decimal'), 'DateTime': ('datetime', 'DateTime'),
          'double': ('float', 'Double'), 'float': ('real', 'Single'), 'byte[]': ('varbinary', 'Binary'),
          'TimeSpan': ('time', 'Time')}

def scalar(t):
    m = re.match(r'Nullable<(\w+)>$', t) or re.match(r'(\w+)\?$', t)
    if m: return m.group(1), True
    if t in SCALAR: return t, t in ('string', 'byte[]')
    return None, None

entities = {}
for t, n in dbsets:
    props = classes.get(t, [])
    sc = [(p, *scalar(ty)) for ty, p in props if scalar(ty)[0]]
    if not sc: continue
    entities[t] = {'scalars': sc, 'props': props}
complex_types = {}
for f in FUNCS:
    m = re.search(r'ObjectResult<(\w+)>\s+' + f + r'\(', ctx)
    rt = m.group(1)
    complex_types[rt] = [(p, *scalar(ty)) for ty, p in classes[rt] if scalar(ty)[0]]

errors = []
assocs = []  # (name, principal, dependent, depnav, princoll, fkprop, nullable)
used_navs = set()
def fk_for(cls, nav, target):
    k = FKS.get(cls + '.' + nav)
    if k: return k
    return target[2:] + 'ID' if target.startswith('m_') else target + 'ID'
def has(cls, p):
    return any(n == p for n, *_ in entities[cls]['scalars'])
for cls, e in entities.items():
    for ty, n in e['props']:
        m = re.match(r'ICollection<(\w+)>$', ty)
        if not m or cls + '.' + n in SKIPNAV: continue
        child = m.group(1)
        if child not in entities: continue
        inv = INV.get(cls + '.' + n)
        if inv:
            _, dnav = inv.split('.')
        else:
            cands = [p for t2, p in entities[child]['props'] if t2 == cls and child + '.' + p not in SKIPNAV]
            dnav = cands[0] if len(cands) == 1 else None
            if len(cands) > 1: errors.append(f'{cls}.{n}: several navigations back in {child}: {cands}')
        fk = fk_for(child, dnav, cls) if dnav else FKS.get(cls + '.' + n) or fk_for(child, '', cls)
        if not has(child, fk):
            errors.append(f'{cls}.{n}: no FK {fk} in {child}'); continue
        if dnav: used_navs.add((child, dnav))
        assocs.append((f'FK_{child}_{fk}', cls, child, dnav, n, fk))
for cls, e in entities.items():
    for ty, n in e['props']:
        if ty in entities and (cls, n) not in used_navs and cls + '.' + n not in SKIPNAV:
            fk = fk_for(cls, n, ty)
            if not has(cls, fk):
                errors.append(f'{cls}.{n}: no FK {fk}'); continue
            assocs.append((f'FK_{cls}_{fk}', ty, cls, n, None, fk))

def key(cls):
    return KEYS.get(cls, ['ID'])
for cls in entities:
    for k in key(cls):
        if not has(cls, k): errors.append(f'{cls}: no key {k}')
if errors:
    print('\n'.join(errors)); sys.exit(1)

def nullable_of(cls, p):
    for n, t, nl in entities[cls]['scalars']:
        if n == p: return nl
def store_type(cls, p, t, nl, iskey):
    st = SCALAR[t][0]
    a = ''
    if st == 'nvarchar':
        ln = STRLEN.get(f'{cls}.{p}') or (128 if iskey else None)
        return ('nvarchar', f' MaxLength="{ln}"' if ln else '', f'nvarchar({ln or "max"})')
    if st == 'varbinary': return ('varbinary(max)', '', 'varbinary(max)')
    if st == 'decimal':
        pr, sc = DEC.get(f'{cls}.{p}', [18, 2])
        return ('decimal', f' Precision="{pr}" Scale="{sc}"', f'decimal({pr},{sc})')
    return (st, '', st)
def csdl_facets(cls, p, t, iskey):
    ct = SCALAR[t][1]
    if ct == 'String':
        ln = STRLEN.get(f'{cls}.{p}') or (128 if iskey else None)
        return ct, f' MaxLength="{ln}"' if ln else ''
    if ct == 'Binary': return ct, ''
    if ct == 'Decimal':
        pr, sc = DEC.get(f'{cls}.{p}', [18, 2]); return ct, f' Precision="{pr}" Scale="{sc}"'
    return ct, ''

NS = 'ezTicketModel'
NN = ' Nullable="false"'
ss, cs, ms, sql = [], [], [], []
for cls in sorted(entities):
    e = entities[cls]; ks = key(cls)
    ss.append(f'    <EntityType Name="{cls}">\n      <Key>' + ''.join(f'<PropertyRef Name="{k}" />' for k in ks) + '</Key>')
    cs.append(f'    <EntityType Name="{cls}">\n      <Key>' + ''.join(f'<PropertyRef Name="{k}" />' for k in ks) + '</Key>')
    cols = []
    for p, t, nl in e['scalars']:
        ik = p in ks
        st, facets, sqlt = store_type(cls, p, t, nl, ik)
        ss.append(f'      <Property Name="{p}" Type="{st}"{facets}{NN if ik or not nl else ""} />')
        ct, cf = csdl_facets(cls, p, t, ik)
        cs.append(f'      <Property Name="{p}" Type="{ct}"{cf}{NN if ik or not nl else ""} />')
        cols.append(f'    [{p}] {sqlt} {"NOT NULL" if ik or not nl else "NULL"}')
    for a in assocs:
        name, pr, dep, dnav, pcoll, fk = a
        if dep == cls and dnav:
            cs.append(f'      <NavigationProperty Name="{dnav}" Relationship="{NS}.{name}" FromRole="D" ToRole="P" />')
        if pr == cls and pcoll:
            cs.append(f'      <NavigationProperty Name="{pcoll}" Relationship="{NS}.{name}" FromRole="P" ToRole="D" />')
    ss.append('    </EntityType>'); cs.append('    </EntityType>')
    sql.append(f'CREATE TABLE [dbo].[{cls}] (\n' + ',\n'.join(cols) + f',\n    CONSTRAINT [PK_{cls}] PRIMARY KEY ({", ".join("["+k+"]" for k in ks)})\n)\nGO')
    ms.append(f'      <EntitySetMapping Name="{setname[cls]}"><EntityTypeMapping TypeName="{NS}.{cls}"><MappingFragment StoreEntitySet="{cls}">\n' +
              '\n'.join(f'        <ScalarProperty Name="{p}" ColumnName="{p}" />' for p, t, nl in e['scalars']) + '\n      </MappingFragment></EntityTypeMapping></EntitySetMapping>')
for name, pr, dep, dnav, pcoll, fk in assocs:
    nl = nullable_of(dep, fk)
    pk = key(pr)[0]
    for lst, ns in ((cs, NS), (ss, NS + '.Store')):
        lst.append(f'    <Association Name="{name}">\n      <End Role="P" Type="{ns}.{pr}" Multiplicity="{"0..1" if nl else "1"}" />\n      <End Role="D" Type="{ns}.{dep}" Multiplicity="*" />\n'
                   f'      <ReferentialConstraint><Principal Role="P"><PropertyRef Name="{pk}" /></Principal><Dependent Role="D"><PropertyRef Name="{fk}" /></Dependent></ReferentialConstraint>\n    </Association>')
# functions
fss, fcs, fms = [], [], []
for f in FUNCS:
    body = re.search(r'ObjectResult<(\w+)>\s+' + f + r'\((.*?)\)\s*\{(.*?)\n        \}', ctx, re.S)
    rt, sig, code = body.groups()
    params = re.findall(r'new ObjectParameter\("(\w+)", typeof\(([\w.]+)\)\)', code)
    fss.append(f'    <Function Name="{f}" Aggregate="false" BuiltIn="false" NiladicFunction="false" IsComposable="false" ParameterTypeSemantics="AllowImplicitConversion" Schema="dbo">')
    fcs.append(f'      <FunctionImport Name="{f}" ReturnType="Collection({NS}.{rt})">')
    for pn, pt in params:
        pt = pt.replace('System.', '')
        st = {'string': 'nvarchar', 'DateTime': 'datetime', 'Guid': 'uniqueidentifier', 'int': 'int', 'bool': 'bit', 'decimal': 'decimal'}[pt]
        fss.append(f'      <Parameter Name="{pn}" Type="{st}" Mode="In" />')
        fcs.append(f'        <Parameter Name="{pn}" Mode="In" Type="{SCALAR[pt][1]}" />')
    fss.append('    </Function>'); fcs.append('      </FunctionImport>')
    fms.append(f'      <FunctionImportMapping FunctionImportName="{f}" FunctionName="{NS}.Store.{f}"><ResultMapping><ComplexTypeMapping TypeName="{NS}.{rt}">\n' +
               '\n'.join(f'        <ScalarProperty Name="{p}" ColumnName="{p}" />' for p, t, nl in complex_types[rt]) + '\n      </ComplexTypeMapping></ResultMapping></FunctionImportMapping>')
ctypes = []
for rt, props in complex_types.items():
    ctypes.append(f'    <ComplexType Name="{rt}">\n' + '\n'.join(
        f'      <Property Name="{p}" Type="{csdl_facets(rt, p, t, False)[0]}"{csdl_facets(rt, p, t, False)[1]}{"" if nl else NN} />' for p, t, nl in props) + '\n    </ComplexType>')

head = '<?xml version="1.0" encoding="utf-8"?>\n<!-- The model metadata of ezTicketEntities (the three parts of its EDMX). -->\n'
open(os.path.join(M, 'ezTicket.ssdl'), 'w').write(head +
    f'<Schema Namespace="{NS}.Store" Provider="System.Data.SqlClient" ProviderManifestToken="2012" Alias="Self" xmlns="http://schemas.microsoft.com/ado/2009/11/edm/ssdl" xmlns:store="http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator">\n'
    f'  <EntityContainer Name="{NS}StoreContainer">\n' +
    '\n'.join(f'    <EntitySet Name="{c}" EntityType="Self.{c}" Schema="dbo" store:Type="Tables" />' for c in sorted(entities)) + '\n' +
    '\n'.join(f'    <AssociationSet Name="{a[0]}" Association="Self.{a[0]}"><End Role="P" EntitySet="{a[1]}" /><End Role="D" EntitySet="{a[2]}" /></AssociationSet>' for a in assocs) +
    '\n  </EntityContainer>\n' + '\n'.join(ss) + '\n' + '\n'.join(fss) + '\n</Schema>\n')
open(os.path.join(M, 'ezTicket.csdl'), 'w').write(head +
    f'<Schema Namespace="{NS}" Alias="Self" p1:UseStrongSpatialTypes="false" xmlns:annotation="http://schemas.microsoft.com/ado/2009/02/edm/annotation" xmlns:p1="http://schemas.microsoft.com/ado/2009/02/edm/annotation" xmlns="http://schemas.microsoft.com/ado/2009/11/edm">\n'
    f'  <EntityContainer Name="ezTicketEntities" annotation:LazyLoadingEnabled="true">\n' +
    '\n'.join(f'    <EntitySet Name="{setname[c]}" EntityType="Self.{c}" />' for c in sorted(entities)) + '\n' +
    '\n'.join(f'    <AssociationSet Name="{a[0]}" Association="Self.{a[0]}"><End Role="P" EntitySet="{setname[a[1]]}" /><End Role="D" EntitySet="{setname[a[2]]}" /></AssociationSet>' for a in assocs) + '\n' +
    '\n'.join(fcs) + '\n  </EntityContainer>\n' + '\n'.join(cs) + '\n' + '\n'.join(ctypes) + '\n</Schema>\n')
open(os.path.join(M, 'ezTicket.msl'), 'w').write(head +
    f'<Mapping Space="C-S" xmlns="http://schemas.microsoft.com/ado/2009/11/mapping/cs">\n  <EntityContainerMapping StorageEntityContainer="{NS}StoreContainer" CdmEntityContainer="ezTicketEntities">\n' +
    '\n'.join(ms) + '\n' + '\n'.join(fms) + '\n  </EntityContainerMapping>\n</Mapping>\n')
sqlp = os.path.join(ROOT, 'src/App_Data/ezTicket.sql')
os.makedirs(os.path.dirname(sqlp), exist_ok=True)
old = open(sqlp).read() if os.path.exists(sqlp) else '-- BEGIN TABLES\n-- END TABLES\n'
a, rest = old.split('-- BEGIN TABLES\n', 1)
_, b = rest.split('-- END TABLES\n', 1)
open(sqlp, 'w').write(a + '-- BEGIN TABLES\n' + '\n'.join(sql) + '\n-- END TABLES\n' + b)
print(f'{len(entities)} entities, {len(assocs)} associations, {len(FUNCS)} functions')
